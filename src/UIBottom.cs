/*
 * Bottom bar. It slides in with a forward animation on the switch-second-layer and battle-start
 * events, and slides out with a backward animation on the continue, win, pause and show-revive
 * events. It is hidden once the backward animation ends. The m_isShow flag stops a repeated show
 * from replaying the slide-in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBottom : UIBase
{
    [SerializeField] private DaldanexAnimation m_bottomMoveAnim;
    private bool m_isShow;
    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Evt_SwitchSecondLayer, Show),
            new SysEventData(NamingRule.Evt_BattleStart, Show),
            new SysEventData(NamingRule.Evt_GameContinue, PlayBackAnim),
            new SysEventData(NamingRule.Evt_GameWin, PlayBackAnim),
            new SysEventData(NamingRule.Evt_GamePause, PlayBackAnim),
            new SysEventData(NamingRule.Evt_ShowRevive, PlayBackAnim)
        };
    }
    protected override void OnAwaked() {
        // Starts hidden, with the flag cleared, so the first show event plays the slide-in.
        m_isShow = false;
        Hide();
        // Hiding waits for the slide-out to finish, so the bar is not cut off mid-animation.
        m_bottomMoveAnim.OnBackwardFinished = ()=> { Hide(); };
    }
    protected override void OnStarted() {
        UIEvents();
    }
    protected override void OnDestroyed() {
    }

    protected override void OnShowed(IEvent evt) {
        // A second show event while the bar is in does nothing, which prevents the slide-in from
        // restarting.
        if (m_isShow) {
            return;
        }
        m_bottomMoveAnim.Show();
        m_bottomMoveAnim.Play();
        m_isShow = true;
    }
    protected override void OnHided(IEvent evt) {
        m_bottomMoveAnim.Hide();
    }
    private void UIEvents() {    
    }

    private bool PlayBackAnim(IEvent evt) {
        // Clearing the flag here lets the next show event play the slide-in again.
        m_isShow = false;
        m_bottomMoveAnim.Play(DaldanexAnimation.PlayMode.Backward);
        return false;
    }
    
}
