/*
 * Win popup. The win event stores the WinData, sets star visibility from the boss flag and shows
 * the panel. OnShowed reads the selected level's saved record for its star count and best score,
 * fills in the texts and opens the frame. When the frame's show animation ends, the time-and-score
 * roll plays, and its finish callback starts either the button animation (boss) or the star chain.
 * In the chain, each star's finish calls ShowStars again until the saved star count is reached,
 * and then the buttons appear. Next level spends hearts and continues when the heart animation
 * ends. OnHided resets the buttons, the stars and the per-win values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static ExcelData.TabDataNameAccessor;

public class UIBattleWin : UIBase {
    
    public DaldanexPopupFrame m_popFrame;
    public DaldanexButton m_nextLevelBtn;
    public DaldanexButton m_returnBtn;
    public Text m_scoreText;
    public Text m_remainTimeText;
    public Text m_levelText;
    public DaldanexImage m_history;
    public UIAddTimeBounce m_addTimeBounce;
    public DaldanexAnimation m_nextLevelBtnAnim;
    public DaldanexAnimation m_returnBtnAnim;
    public UIHeart m_uiHeart;

    public UIBattleGreenEnergy m_star1;
    public UIBattleGreenEnergy m_star2; 
    public UIBattleGreenEnergy m_star3;
    public AudioClip m_winAudioClip;
    /// <summary>
    /// The number of stars to play, taken from the saved record; it is reset to zero when the chain
    /// completes.
    /// </summary>
    private int m_starCount;
    /// <summary>
    /// How many stars the chain has started so far; it is reset together with m_starCount.
    /// </summary>
    private int m_showedStarCount;
    /// <summary>
    /// The saved best score, compared with m_historyScore to decide whether the history badge
    /// shows.
    /// </summary>
    private int m_nowHighestScore;

    private WinData m_winData;
    private bool m_isBossLevel;

    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Evt_GameWin, OnEventBattleWin),
            new SysEventData(NamingRule.Show_LinkGame, OnEnterNormalBattle),
            new SysEventData(NamingRule.Evt_GameContinueBoss, OnEnterBossBattle),
        };
    }
    protected override void OnAwaked() {
        m_nextLevelBtnAnim.Hide();
        m_returnBtnAnim.Hide();
        m_history.gameObject.SetActive(false);
    }
    protected override void OnStarted() {
        UIEvents();
        m_uiHeart.m_onSpendHeartAnimDone = EnterNextLevel;
        m_popFrame.OnHideAnimCompleted = ()=> {
            Hide();
        };
    }

    protected override void OnShowed(IEvent evt) {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_winAudioClip.name);
        // Without a record, the star count stays 0, so the chain goes straight to the buttons, and
        // m_nowHighestScore keeps the zero set in OnHided.
        var levelId = 0;
        int _stars = 0;
        if (m_isBossLevel) {
            levelId = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel;
            var _levelRecord = Singleton<GamePlayer>.Instance.Obj.BossLevels.FindBossLevelRecord(levelId);
            // Boss records supply only the best score; no stars are read for boss levels.
            if (_levelRecord != null) {
                 m_nowHighestScore = _levelRecord.BestScore; //当前最高得分
            }
        }
        else {
            levelId = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
            var _record = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(levelId);
            if (_record != null) {
                _stars = _record.Stars;
                 m_nowHighestScore = _record.BestScore;//当前最高得分
            }
        }
        m_starCount = _stars;
        m_scoreText.text = m_winData.m_passScore.ToString();
        m_levelText.text = string.Format("第{0}关", levelId);
        m_remainTimeText.text = m_winData.m_remainTime.ToString();
        // Set on each show, so the roll starts only once the frame has finished opening.
        m_popFrame.OnShowAnimCompleted = () =>
        {
            PlayAddTimeBounce();
        };
        m_popFrame.Show();
    }
    void PlayAddTimeBounce() {
        // The total is computed here because UIAddTimeBounce rolls from total minus add. For
        // example, pass 800 and add 150 give a total of 950, and the score rolls from 800 to 950.
        m_winData.m_totalScore = m_winData.m_passScore + m_winData.m_addScore;
        m_addTimeBounce.PlayAddTimeBounce(m_winData, () => {
            if (m_isBossLevel) {
                ShowButtonAnim();
            }  
            else {
                ShowStars();
            }
        });
    }

    protected override void OnHided(IEvent evt) {
        Debugger.Log("[dev] 隐藏胜利弹窗");
        m_nextLevelBtnAnim.Hide();
        m_returnBtnAnim.Hide();
        m_star1.Hide();
        m_star2.Hide();
        m_star3.Hide();
        m_history.gameObject.SetActive(false);
        
        // Per-win values are zeroed on hide. With m_nowHighestScore at zero, a level with no
        // record shows no history badge.
        m_winData.m_remainTime = 0;
        m_winData.m_addScore = 0;
        m_winData.m_passScore = 0;
        m_nowHighestScore = 0;
    }
    private void UIEvents() {
        m_nextLevelBtn.m_button.onClick.AddListener(OnClicked_NextLevel);
        m_returnBtn.m_button.onClick.AddListener(OnClicked_Return);
    }
    private void OnClicked_NextLevel() {
        if (m_uiHeart.IsPlaying) {
            return;
        }
        // The heart animation's completion was wired to EnterNextLevel in OnStarted. Too few
        // hearts opens the buy UI instead.
        if (Singleton<GamePlayer>.Instance.Obj.Heart.CheckHeartEnough(LinkGameConst.NORMAL_LEVEL_SPEND_HEART)) {
            Singleton<GamePlayer>.Instance.SpendHeart(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
            m_uiHeart.PlaySpendHeartAnim(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
        } else {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_OpenHeartBuyUI));
        }
    }


    private void EnterNextLevel() {
        if (m_isBossLevel) {
            //进入Boss关卡 
            var _level = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel + 1;
            Singleton<GamePlayer>.Instance.EnterBossLevel(_level);
        } else {
            var _level = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel + 1;
            Singleton<GamePlayer>.Instance.EnterLevel(_level);
        }
        Debugger.LogDebug("[dev] 进入下一关 关卡{0}", Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel);
        Hide();
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameReplay));
    }

    private void OnClicked_Return() {
        if (m_uiHeart.IsPlaying) {
            return;
        }
        UnitySingleton<Advertising>.Instance.ShowInterstitialAd(AdScene.ClickExit,OnExitAdFinished, "点击退出的插屏广告");
    }

    private void OnExitAdFinished(bool watched)
    {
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

    private bool OnEventBattleWin(IEvent evt) {
        // The cast throws if the event's first parameter is not a WinData.
        m_winData = (WinData)evt.GetParam1();
        // Stars are active only on normal levels, and are set before Show so they are right when
        // the frame opens.
        m_star1.gameObject.SetActive(!m_isBossLevel);
        m_star2.gameObject.SetActive(!m_isBossLevel);
        m_star3.gameObject.SetActive(!m_isBossLevel);
        Show();
        return false;
    }

    private void ShowStars() {
        // Runs on every step of the chain; setting the badge active again has no further effect.
        if (m_nowHighestScore > m_winData.m_historyScore) {
            m_history.gameObject.SetActive(true);
        }
        // Trace for 2 stars: call 1 shows star1 and the count becomes 1; star1's finish calls
        // again, showing star2, and the count becomes 2; star2's finish makes the counts equal,
        // resets them and shows the buttons.
        if (m_showedStarCount == m_starCount) {
            m_starCount = 0;
            m_showedStarCount = 0;
            ShowButtonAnim();
            return;
        }
        switch (m_showedStarCount) {
            case 0:
                m_star1.Show(ShowStars);
                break;
            case 1:
                m_star2.Show(ShowStars);
                break;
            case 2:
                m_star3.Show(ShowStars);
                break;
        }
        m_showedStarCount++;
    }
    private void ShowButtonAnim() {
        var _level = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
        // Next level appears only for a normal level when the level table has an entry after the
        // selected one. Return always appears.
        if (DICT_LEVELS.Para.ContainsKey(_level + 1) && !m_isBossLevel) {
            m_nextLevelBtnAnim.Show();
            m_nextLevelBtnAnim.Play();
            m_uiHeart.UpdateHeart();
        }
        m_returnBtnAnim.Show();
        m_returnBtnAnim.Play();
    }
}
