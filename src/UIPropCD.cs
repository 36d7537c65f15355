/*
 * Counts down a prop's cooldown. Show arms it with LinkGameConst.PROP_CD seconds, and Update ticks
 * it down while not paused and refreshes the number and slider. At zero it hides itself, which
 * makes CanClick true again. Game events hide it on game over, time up and a new round, and pause
 * or resume it around a time freeze.
 */
using UnityEngine;
using Daldanex.UI;
using Daldanex.Framework;

public class UIPropCD : MonoBehaviour {
    
    [SerializeField]
    DaldanexSlider m_slider;
    [SerializeField]
    DaldanexText m_text;

    /// <summary>
    /// 道具点击后，5秒内不可再点
    /// </summary>
    bool m_propClicked;

    /// <summary>
    /// 剩余读秒
    /// </summary>
    float m_remainTime;

    #region Properties
    public bool CanClick
    {
        get { return !m_propClicked; }
    }
    #endregion

    bool m_paused;

    /// <summary>
    /// Listeners are added in Awake and removed in OnDestroy, so they keep working while the object
    /// is inactive; the closing Hide leaves it inactive until Show.
    /// </summary>
    void Awake()
    {
        GameSystem.EventMgr.AddListener(GameEventType.GameOver, Hide);//游戏主动结束
        GameSystem.EventMgr.AddListener(GameEventType.TimeUp, Hide);//游戏时间结束
        GameSystem.EventMgr.AddListener(GameEventType.TimeFreeze, Pause);//冻结
        GameSystem.EventMgr.AddListener(GameEventType.TimeResume, Continue);//冻结结束
        GameSystem.EventMgr.AddListener(GameEventType.NewRoundGame, Hide);//新一轮游戏，所有道具都在新一轮开始时重新读秒
        Hide();
    }

    void Start()
    {        
        m_remainTime = LinkGameConst.PROP_CD;
    }

    void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(GameEventType.GameOver, Hide);
        GameSystem.EventMgr.DetachListener(GameEventType.TimeUp, Hide);
        GameSystem.EventMgr.DetachListener(GameEventType.TimeFreeze, Pause);
        GameSystem.EventMgr.DetachListener(GameEventType.TimeResume, Continue);
        GameSystem.EventMgr.DetachListener(GameEventType.NewRoundGame, Hide);
    }

    void Update()
    {
        if(!m_propClicked)
        {
            return;
        }
        if(m_paused)
        {
            return;
        }
        // The countdown stops while paused, so a freeze stretches the cooldown by the length of
        // the freeze.
        m_remainTime -= Time.deltaTime;
        if (m_remainTime < 0)
        {
            m_remainTime = 0;
            m_propClicked = false;
            Hide();
            return;
        }

        // Rounds the seconds up for display, e.g. 4.3 left shows 5 and 0.2 shows 1; the slider
        // runs from 1 down to 0.
        m_text.Text = ((int)m_remainTime + 1).ToString();
        m_slider.m_slider.value = m_remainTime / LinkGameConst.PROP_CD;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        m_propClicked = true;
        m_paused = false;
        m_remainTime = LinkGameConst.PROP_CD;
        m_slider.m_slider.value = m_remainTime / LinkGameConst.PROP_CD;
    }

    /// <summary>
    /// Returns false, as do Pause and Continue.
    /// </summary>
    bool Hide(IEvent evt = null)
    {
        m_remainTime = 0;
        m_propClicked = false;
        this.gameObject.SetActive(false);
        return false;
    }

    bool Pause(IEvent evt = null)
    {
        m_paused = true;
        return false;
    }

    bool Continue(IEvent evt = null)
    {
        m_paused = false;
        return false;
    }
}
