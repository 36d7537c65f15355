/*
 * Drives one trash item on a sorting screen, tracking its tweened movement and chaining its
 * animations. TrashMove starts a DOTween move, and each frame Update compares the world x position
 * with the value from SetMoveMidPos so the middle event fires once per move. PlayLighting starts a
 * chain: the lighting animation's end raises an event and plays the click frame, and the item's
 * own animation end reports the category only after PlayFlyIcon has armed it. SetTrashType looks
 * up the category's name and icon and then reveals the name.
 */
using System;
using DG.Tweening;
using DaldanexClient.Asset;
using DaldanexClient.UI;
using DaldanexClient.UI.Effect;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class UITrash:MonoBehaviour
{
    public Action<GarbageType> m_onFlyIconFinished;
    
    public RectTransform m_flyIconTarget;
    public bool m_isKnow;
    string m_trashName;

    [SerializeField] private DaldanexImage m_questionMaskImage;
    [SerializeField] private DaldanexImage m_trashIcon;
    [SerializeField] private DaldanexText m_typeName;

    [SerializeField] private GarbageType m_garbageType;
    public GarbageType GarbageType
    {
        get { return m_garbageType;}
        set { m_garbageType = value;}
    }
    
    [SerializeField] private DaldanexAnimation m_lightingAnim;
    [SerializeField] private DaldanexAnimation m_selfAnim;
    [SerializeField] private DaldanexAnimation m_winAnim;

    public DaldanexImage m_questionMask;
    public Action<UITrash> m_onMoveToMid;
    public Action<UITrash> m_onMoveToEnd;

    /// <summary>
    /// Wires the forward-finished callbacks so the lighting and fly-icon chains work; animations
    /// started before this runs do not reach these handlers.
    /// </summary>
    void Start()
    {
        m_lightingAnim.OnForwardFinished = OnLightingAnimationFinished;
        m_selfAnim.OnForwardFinished = OnFlyIconAnimFinished;
    }
    bool m_isPlayingFlyAnim;
    bool m_isMoving;
    bool m_isPassedMid;
    float m_midPosX;

    /// <summary>
    /// The comparison assumes travel toward larger x. For example, with a middle x of 0, an item at
    /// -3 raises the event on the first frame its x reaches 0, and the flag blocks repeats until
    /// the next TrashMove.
    /// </summary>
    private void Update()
    {
        if(m_isMoving && !m_isPassedMid)
        {
            if(this.transform.position.x >= m_midPosX)
            {
                m_isPassedMid = true;
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)Eve.TIPS_IN_GAME_REACH_MIDDLE,this));
            }
        }
    }

    void OnDestroy()
    {
        m_isKnow = false;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The item's own animation also ends after appear and after the click frame played by the
    /// lighting chain, so the flag makes only an armed fly-icon run stop lighting and invoke the
    /// callback, once.
    /// </summary>
    void OnFlyIconAnimFinished()
    {
        if(m_isPlayingFlyAnim)
        {
            StopLighting();

            m_isPlayingFlyAnim = false;
            if(m_onFlyIconFinished != null)
            {
                m_onFlyIconFinished(this.GarbageType);
            }
        }
    }

    /// <summary>
    /// Reached only when the lighting animation ends on its own, since StopLighting stops it
    /// directly.
    /// </summary>
    void OnLightingAnimationFinished()
    {
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)Eve.SHOW_QUESTION_MASK_END));
        m_selfAnim.Play(DaldanexAnimation.PlayMode.FORWARD, "Frame_Click");
    }

    public void PlayLighting()
    {
        m_lightingAnim.Show();
        m_lightingAnim.Play(DaldanexAnimation.PlayMode.FORWARD);
        m_selfAnim.Play(DaldanexAnimation.PlayMode.FORWARD, "Frame_Trash_Light_1");
    }

    public void StopLighting()
    {
        m_selfAnim.Play(DaldanexAnimation.PlayMode.STOP, "Frame_Trash_Light_1");
        m_lightingAnim.Play(DaldanexAnimation.PlayMode.STOP);
        m_lightingAnim.Hide();
    }


    public void PauseLighting()
    {
        m_lightingAnim.Play(DaldanexAnimation.PlayMode.PAUSE);
        m_selfAnim.Play(DaldanexAnimation.PlayMode.PAUSE, "Frame_Trash_Light_1");
    }

    public void ResumeLighting()
    {
        m_lightingAnim.Play(DaldanexAnimation.PlayMode.RESUME);
        m_selfAnim.Play(DaldanexAnimation.PlayMode.RESUME, "Frame_Trash_Light_1");
    }

   public bool PlayAppear()
   {
        this.m_selfAnim.Show();
        m_selfAnim.Play(DaldanexAnimation.PlayMode.FORWARD, "Frame_Trash_Appear");
        return false;
    }

    public void PlayFlyIcon()
    {
        m_isPlayingFlyAnim = true;
        m_selfAnim.Play(DaldanexAnimation.PlayMode.FORWARD, "Frame_Click");
    }

    public void PlayWin()
    {
        m_winAnim.Play(DaldanexAnimation.PlayMode.FORWARD);
    }

    public void StopWin()
    {
        m_winAnim.Play(DaldanexAnimation.PlayMode.STOP);
    }

    public void HideQuestionImage()
    {
        m_questionMaskImage.gameObject.SetActive(false);
        // The name is shown only after SetTrashType has filled m_trashName and set m_isKnow.
        if (m_isKnow)
        {
            m_typeName.Text = this.m_trashName;
        }
    }

    /// <summary>
    /// Maps each category to a fixed table key from 1 to 4, then loads that row's name and icon.
    /// For example, RESIDUAL reads key 4, sets the icon from that row's atlas and sprite, and shows
    /// the name.
    /// </summary>
    public void SetTrashType(GarbageType garbageType)
    {
        this.GarbageType = garbageType;
        GARBAGE_TYPE_DATA typeData = null;
        if (garbageType == GarbageType.ORGANIC)
        {
            DICT_GARBAGE_TYPE.Para.TryGetValue((int)GarbageType.ORGANIC, out typeData);
            this.m_trashName = typeData.NAME;
        }
        else if (garbageType == GarbageType.HAZARDOUS)
        {
            DICT_GARBAGE_TYPE.Para.TryGetValue((int)GarbageType.HAZARDOUS, out typeData);
            this.m_trashName = typeData.NAME;
        }
        else if (garbageType == GarbageType.RECOVERABLE)
        {
            DICT_GARBAGE_TYPE.Para.TryGetValue((int)GarbageType.RECOVERABLE, out typeData);
            this.m_trashName = typeData.NAME;
        }
        else if (garbageType == GarbageType.RESIDUAL)
        {
            DICT_GARBAGE_TYPE.Para.TryGetValue((int)GarbageType.RESIDUAL, out typeData);
            this.m_trashName = typeData.NAME;
        }

        m_trashIcon.CreateSprite(typeData.TRASH_ATLAS, typeData.TRASH_ICON);
        this.m_isKnow = true;
        HideQuestionImage();
    }

    public void HideQuestionMask()
    {
        m_questionMask.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Resets the label to "?" and hides the lighting object without stopping its animation.
    /// </summary>
    public void Hidelighting()
    {
        this.m_typeName.Text = "?";
        m_lightingAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Compared against transform.position.x, so this must be a world-space x. It should be set
    /// before TrashMove, because the default of 0 would otherwise be used.
    /// </summary>
    public void SetMoveMidPos(float posX)
    {
        this.m_midPosX = posX;
    }
    public void TrashMove(Transform endPos,float moveTime , AnimationCurve moveCurve)
    {
        // The end event is raised from the tween's completion, while the middle event comes from
        // the polling in Update.
        this.transform.DOMove(endPos.position,moveTime).SetEase(moveCurve).onComplete = ()=>
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent((int)Eve.TIPS_IN_GAME_REACH_END,this));
        };
        m_isMoving = true;
        // Clears the middle flag so each new move can raise the middle event again.
        m_isPassedMid = false;
    }

    public void TrashMovePause()
    {
        // Clearing m_isMoving stops the middle check while the tween on this transform is paused.
        m_isMoving = false;
        this.transform.DOPause();
    }

    public void TrashMoveResume()
    {
        m_isMoving = true;
        this.transform.DOPlay();
    }
}
