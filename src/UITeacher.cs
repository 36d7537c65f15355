/*
 * Guide panel driven by Teacher that starts hidden, hides on EXIT_NEWBIE_GUIDE, and shows the
 * current step as text with a next button, optionally with an atlas image. Click and point steps
 * wait time seconds, show the message, then place a marker prefab at each target's position; click
 * markers forward the click through Sign, while point steps bring the next button back. The next
 * button hides the panel contents and raises NEXT_NEWBIE_GUIDE.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class UITeacher : UIBase
{
    public GameObject m_clickObjPrefab;
    public GameObject m_signObjPrefab;
    List<GameObject> m_saveSigns;
    public Transform m_parent;//点击对象的父物体
    public DaldanexText m_messageText;
    public DaldanexButton m_nextBtn;
    public DaldanexImage m_image;
    public DaldanexImage m_imageBg;
    public DaldanexImage m_textBg;
    public RectTransform m_canvasRect;
    bool m_isLastTeacher = false;
    protected override SysEventData[] GetUIEventMap()
    {
        return new SysEventData[]
        {
            new SysEventData(GEventType.EXIT_NEWBIE_GUIDE, Hide),

        };
    }
    protected override void OnAwaked()
    {
        Hide();
    }
    protected override void OnStarted()
    {

        m_nextBtn.m_button.onClick.AddListener(ToNext);
    }

    protected override void OnShowed(IEvent evt)
    {
        if (m_canvasRect != null)
        {
            // Stretches the canvas rect to fill its parent each time the panel is shown.
            m_canvasRect.pivot = new Vector2(0.5f, 0.5f);
            m_canvasRect.anchorMin = new Vector2(0f, 0f);
            m_canvasRect.anchorMax = new Vector2(1f, 1f);
            m_canvasRect.anchoredPosition = new Vector2(0, 0);
            m_canvasRect.sizeDelta = new Vector2(0, 0);
        }
    }
    protected override void OnHided(IEvent evt)
    {
        HideTeacher();
    }
    /// <summary>
    /// Destroys the markers but keeps the list; ShowPointer replaces it with a new one.
    /// </summary>
    public bool HideTeacher(IEvent evt = null)
    {
        m_textBg.gameObject.SetActive(false);
        m_imageBg.gameObject.SetActive(false);
        if (m_saveSigns != null)
        {
            foreach (var sign in m_saveSigns)
            {
                Destroy(sign);
            }
        }
        return false;
    }

    /// <summary>
    /// 转到下一条教学
    /// </summary>
    void ToNext()
    {
        HideTeacher();
        GameSystem.EventMgr.TriggerEvent(new GameEvent(GEventType.NEXT_NEWBIE_GUIDE));
    }

    public void SetLastTeacher(bool isLastTeacher)
    {
        m_isLastTeacher = isLastTeacher;
    }

    public void ShowMessageTeacher(string message)
    {
        Show();
        m_textBg.gameObject.SetActive(true);
        m_imageBg.gameObject.SetActive(false);
        m_messageText.Text = message;
        m_nextBtn.gameObject.SetActive(true);
        // The flag comes from SetLastTeacher, which Teacher calls before each step is shown.
        if (m_isLastTeacher)
        {
            m_nextBtn.m_buttonText.Text = "开始吧";
        }
        else
        {
            m_nextBtn.m_buttonText.Text = "下一条";
        }
    }

    public void ShowMessageAndImage(string message, TEACHER_DATA data)
    {
        Show();
        ShowMessageTeacher(message);
        m_imageBg.gameObject.SetActive(true);
        m_image.CreateSprite(data.ATLAS, data.PIC);
    }
    /// <summary>
    /// Delay in seconds before ShowPointer places the markers.
    /// </summary>
    public float time = 0.1f;
    /// <summary>
    /// 显示可点击的教学图示
    /// </summary>

    public void ShowClickTeacher(string message, List<RectTransform> targetTransforms)
    {
        Show();
        StartCoroutine(ShowPointer(message, targetTransforms, m_clickObjPrefab));
    }

    public void ShowPointerTeacher(string message, List<RectTransform> targetTransforms)
    {
        // Does not call Show itself; ShowMessageTeacher inside the coroutine shows the panel after
        // the delay.
        StartCoroutine(ShowPointer(message, targetTransforms, m_signObjPrefab));
    }


    IEnumerator ShowPointer(string message, List<RectTransform> targetTransforms, GameObject objPrefab)
    {
        yield return new WaitForSeconds(time);
        ShowMessageTeacher(message);
        // Click steps advance only through the marked targets, so the next button stays hidden;
        // point steps turn it back on at the end.
        m_nextBtn.gameObject.SetActive(false);
        m_saveSigns = new List<GameObject>();
        for (int i = 0; i < targetTransforms.Count; i++)
        {

            GameObject sign = GameObject.Instantiate(objPrefab, m_parent);
            // Copies world position only; anchors and size are copied just for click markers,
            // through Sign.SetTarget.
            sign.transform.position = targetTransforms[i].position;
            if (objPrefab == m_clickObjPrefab)
            {
                sign.GetComponent<Sign>().SetTarget(targetTransforms[i]);
            }

            m_saveSigns.Add(sign);
        }
        if (objPrefab == m_signObjPrefab)
        {
            m_nextBtn.gameObject.SetActive(true);
        }
    }

}
