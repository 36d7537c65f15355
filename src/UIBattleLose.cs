/*
 * Lose popup, shown on the lose event. A boss flag, cleared by the link-game show event and set by
 * the boss-continue event, decides whether a retry costs hearts. Again replays a boss level at
 * once. For a normal level it spends hearts, and the replay happens when the heart animation ends.
 * Return shows an interstitial ad, then switches to the home state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleLose : UIBase
{

    public DaldanexPopupFrame m_popFrame;
    public DaldanexButton m_againBtn;
    public DaldanexButton m_returnBtn;
    public AudioClip m_loseAudioClip;
    public UIHeart m_uiHeart;
    public GameObject m_noNeedHeart;
    private bool m_isBossLevel;
    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Evt_GameLose, Show),
            new SysEventData(NamingRule.Show_LinkGame, OnEnterNormalBattle),
            new SysEventData(NamingRule.Evt_GameContinueBoss, OnEnterBossBattle),
        };
    }
    protected override void OnAwaked() {
        // For normal levels, the end of the heart animation is the restart; this callback is set
        // once, for the panel's life.
        m_uiHeart.m_onSpendHeartAnimDone = RestartGame;
        // The panel hides only after the frame's hide animation has completed.
        m_popFrame.OnHideAnimCompleted = ()=> {
            Hide();
        };
    }
    protected override void OnStarted() {
        UIEvents();
    }
    protected override void OnDestroyed() {
    }
    protected override void OnShowed(IEvent evt) {
        m_popFrame.Show();
        // Boss levels show a no-heart-needed marker in place of the heart display.
        m_noNeedHeart.SetActive(m_isBossLevel);
        m_uiHeart.gameObject.SetActive(!m_isBossLevel);
        if (!m_isBossLevel) {
            m_uiHeart.UpdateHeart();
        }
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_loseAudioClip.name);//播放音乐
    }
    protected override void OnHided(IEvent evt) {
    }
    private void UIEvents() {
        m_againBtn.m_button.onClick.AddListener(OnClicked_Again);
        m_returnBtn.m_button.onClick.AddListener(OnClicked_Return);
    }
    private void RestartGame() {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameReplay));
        Hide();
    }
    private void OnClicked_Again() {
        if (m_isBossLevel) {
            RestartGame();
            return;
        }
        // Clicks during the heart animation are ignored, so one spend leads to one restart.
        if (m_uiHeart.IsPlaying) {
            return;
        }
        // When there are too few hearts, the buy UI opens and nothing is spent.
        if (Singleton<GamePlayer>.Instance.Obj.Heart.CheckHeartEnough(LinkGameConst.NORMAL_LEVEL_SPEND_HEART)) {
            Singleton<GamePlayer>.Instance.SpendHeart(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
            m_uiHeart.PlaySpendHeartAnim(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
        }
        else {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_OpenHeartBuyUI));
        }
    }
    private void OnClicked_Return() {
        if (m_uiHeart.IsPlaying) {
            return;
        }
        UnitySingleton<Advertising>.Instance.ShowInterstitialAd(AdScene.ClickExit, OnExitAdFinished, "点击退出的插屏广告");
    }

    /// <summary>
    /// The watched flag is ignored; the state switches however the ad ends.
    /// </summary>
    private void OnExitAdFinished(bool watched) {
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
