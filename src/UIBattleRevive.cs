/*
 * Revive offer popup, shown on the show-revive event. It raises Evt_UI暂停 while visible and
 * Evt_UI继续 when hidden. Cancel raises the lose event, which opens the lose popup. Revive plays a
 * rewarded ad, then raises revive-player; TimeController answers that by adding revive time and
 * raising game continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleRevive : UIBase
{
    public DaldanexPopupFrame m_popFrame;
    public DaldanexButton m_showLoseFramBtn;
    public DaldanexButton m_reviveBtn;
    public DaldanexText m_reviveText;

    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Evt_ShowRevive, Show),
        };
    }
    protected override void OnAwaked() {
    }
    protected override void OnStarted() {
        UIEvents();
    }
    protected override void OnDestroyed() {
    }
    protected override void OnShowed(IEvent evt) {
        m_popFrame.Show();
        // The text uses the same constant that TimeController adds on revive, so the offer matches
        // the time granted.
        m_reviveText.Text = string.Format("复活可增加{0}秒", LinkGameConst.REVIVE_ADD_TIME);
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_UI暂停));
    }
    protected override void OnHided(IEvent evt) {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_UI继续));
    }
    private void UIEvents() {
        m_reviveBtn.m_button.onClick.AddListener(OnClicked_Revive);
        m_showLoseFramBtn.m_button.onClick.AddListener(OnClicked_Cancel);
    }
    private void OnClicked_Cancel()
    {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameLose));
        Hide();
    }
    private void OnClicked_Revive() {
        //播放视屏广告
        UnitySingleton<Advertising>.Instance.ShowAD(AdScene.RecoverUIClickExit, OnReviveAdFinished, "点击复活播放的奖励广告");
    }
    
    /// <summary>
    /// The revive event is raised whatever value watched has.
    /// </summary>
    private void OnReviveAdFinished(bool watched) {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_RevivePlayer));
        Hide();
    }
}
