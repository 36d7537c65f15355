/*
 * Slides the top bar in on NewRoundGame or GameStart and back out on GameOver, TimeUp, PlayerQuit
 * or BackToRetry. m_isShow keeps repeated show events from replaying the slide-in.
 */
using UnityEngine;
using Daldanex.UI;
using Daldanex.Framework;

public class UITop : UIBase
{   
    [SerializeField]
    DaldanexAnimation m_topMoveAnim;
    bool m_isShow;
    protected override SysEventData[] GetUIEventMap()
    {
        return new SysEventData[]
        {
            new SysEventData((int)GameEventType.NewRoundGame, Show),
            new SysEventData((int)GameEventType.GameStart, Show),
            new SysEventData((int)GameEventType.GameOver, PlayBackAnim),
            new SysEventData((int)GameEventType.TimeUp, PlayBackAnim),
            new SysEventData((int)GameEventType.PlayerQuit, PlayBackAnim),
            new SysEventData((int)GameEventType.BackToRetry, PlayBackAnim),
        };
    }


    protected override void OnAwaked()
    {
        m_isShow = false;
        this.Hide();
        // Hiding is tied to the end of the backward animation, so the reverse slide from
        // PlayBackAnim finishes before the bar disappears.
        m_topMoveAnim.OnBackwardFinished = delegate ()
        {
            Hide();
        };
    }

    protected override void OnStarted()
    {
        UIEvents();
    }

    protected override void OnDestroyed()
    {
        
    }

    protected override void OnShowed(IEvent evt)
    {
        if (m_isShow)
            return;
        m_topMoveAnim.Show();
        m_topMoveAnim.Play(DaldanexAnimation.PlayMode.FORWARD);
        m_isShow = true;
    }

    protected override void OnHided(IEvent evt)
    {
        m_topMoveAnim.Hide();
    }

    private void UIEvents()
    {
    }

    bool PlayBackAnim(IEvent evt)
    {
        // Clearing the flag first lets the next show event play the slide-in again.
        m_isShow = false;
        m_topMoveAnim.Play(DaldanexAnimation.PlayMode.BACKWARD_IMMEDIATE);
        return false;
    }
}
