/*
 * Pause popup, shown on the pause event. Showing raises Evt_UI暂停, and hiding raises Evt_UI继续.
 * Continue hides the popup and raises game continue. Again replays a boss level at once, or a
 * normal level after hearts are spent and the heart animation ends. Return records a mission
 * failure, plays an interstitial ad, then switches to the boss-select or home state. The boss flag
 * is set by the same events as in the lose popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattlePause : UIBase
{
    public DaldanexPopupFrame m_Popup_Pause;
    public DaldanexButton m_continueBtn;
    public DaldanexButton m_againBtn;
    public DaldanexButton m_returnBtn;
    public UIHeart m_uiHeart;
    public GameObject m_noNeedHeart;
    private bool m_isBossLevel;
    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Evt_GamePause, Show),
            new SysEventData(NamingRule.Show_LinkGame, OnEnterNormalBattle),
            new SysEventData(NamingRule.Evt_GameContinueBoss, OnEnterBossBattle),
        };
    }
    protected override void OnAwaked() {
        m_Popup_Pause.OnHideAnimCompleted = () => {
            Hide();
        };
    }
    protected override void OnStarted() {
        UIEvents();
    }
    protected override void OnDestroyed() {
    }
    protected override void OnShowed(IEvent evt) {
        m_Popup_Pause.Show();
        // Boss levels hide the heart display and show the no-heart-needed marker instead.
        m_uiHeart.gameObject.SetActive(!m_isBossLevel);
        m_noNeedHeart.SetActive(m_isBossLevel);
        if (!m_isBossLevel) {
            m_uiHeart.UpdateHeart();
        }
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_UI暂停));
    }
    protected override void OnHided(IEvent evt) {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_UI继续));
    }
    private void UIEvents() {
        m_continueBtn.m_button.onClick.AddListener(OnClicked_Continue);
        m_againBtn.m_button.onClick.AddListener(OnClicked_Again);
        m_returnBtn.m_button.onClick.AddListener(OnClicked_Return);
    }
    private void OnClicked_Continue() {
        // Continue is blocked while a heart animation plays, so a pending replay cannot be
        // skipped.
        if (m_uiHeart.IsPlaying) {
            return;
        }
        Hide();
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameContinue));
    }

    private void PlayBossLevelAgain() {
        // The key is "boss_" followed by the selected boss level, e.g. boss level 3 gives
        // "boss_3".
        var _levelKey = string.Format("boss_{0}", Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel);
        PlayAgain(_levelKey);
    }

    private void PlayNormalLevelAgain() {
        if (m_uiHeart.IsPlaying) {
            return;
        }
        if (Singleton<GamePlayer>.Instance.Obj.Heart.CheckHeartEnough(LinkGameConst.NORMAL_LEVEL_SPEND_HEART)) {
            Singleton<GamePlayer>.Instance.SpendHeart(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
            // The callback is set on each click. When the animation ends, it reads the selected
            // level, replays, and then closes the popup frame.
            m_uiHeart.m_onSpendHeartAnimDone = () => {
                var _levelKey = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel.ToString();
                PlayAgain(_levelKey);
                m_Popup_Pause.Hide();
            };
            m_uiHeart.PlaySpendHeartAnim(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
        } else {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_OpenHeartBuyUI));
        }
    }

    /// <summary>
    /// Records the failure under the level key before raising replay, then hides the panel.
    /// </summary>
    private void PlayAgain(string levelID) {
        UnitySingleton<GameDataManager>.Instance.MissionFailed(levelID, "游戏重来");
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameReplay));
        Hide();
    }

    private void OnClicked_Again() {
        // A boss retry costs no hearts and skips the heart-animation check.
        if (m_isBossLevel) {
            PlayBossLevelAgain();
            return;
        }
        PlayNormalLevelAgain();
    }
    private void OnClicked_Return() {
        if (m_uiHeart.IsPlaying) {
            return;
        }
        if (m_isBossLevel) {
            // The failure is recorded under the same key format the replay paths use.
            var _levelKey = string.Format("boss_{0}", Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel);
            //记录Boss关卡退出
            UnitySingleton<GameDataManager>.Instance.MissionFailed(_levelKey, "游戏退出");
        } else {
            //记录每一个普通关卡游戏退出
            var _levelKey = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel.ToString();
            UnitySingleton<GameDataManager>.Instance.MissionFailed(_levelKey, "游戏退出");
        }
        UnitySingleton<Advertising>.Instance.ShowInterstitialAd(AdScene.ClickExit, OnExitAdFinished, "点击退出的插屏广告");
    }
    private void OnExitAdFinished(bool watched) {
        // Boss levels return to boss select and normal levels return home, whatever value watched
        // has.
        if (m_isBossLevel) {
            GameRoot.SwitchToState(EGameStateType.HomeBossSelect);
            return;
        }
        GameRoot.SwitchToState(EGameStateType.HomeMain);
    }

    private bool OnEnterNormalBattle(IEvent evt) {
       m_isBossLevel = false;
        return false;
    }

    private bool OnEnterBossBattle(IEvent evt) {
       m_isBossLevel = true;
        return false;
    }
}
