/*
 * Battle screen panel. It is shown and hidden by the link-game show and hide events, and it tracks
 * whether a game is in play so that pause clicks are passed on only during play. Game logic calls
 * the public setters for the score line, the score and the level number. The bubble game type
 * hides the highest score, the stars and the level label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using static LinkGameConst;

public class UIBattle : UIBase
{
    
    /// <summary>
    /// Stays normal until ShowCurLevel sets it; every pause event carries this value.
    /// </summary>
    private LinkGameType m_linkGameType = LinkGameType.normal;
    [SerializeField] private Text m_levelObj;
    [SerializeField] private Text m_curLevelData;
    [SerializeField] private DaldanexButton m_pauseBtn;
    [SerializeField] private UIScore m_uiScore;
    [SerializeField] private UIScoreHighest m_uiscoreHighest;

    /// <summary>
    /// Set by the start event and cleared by game over and lose, the only events mapped to
    /// OnEventGameStop.
    /// </summary>
    private bool m_isGamePlaying;

    protected override SysEventData[] GetUIEventMap() { 
        return new SysEventData[] {
            new SysEventData(NamingRule.Show_LinkGame, Show),
            new SysEventData(NamingRule.Hide_LinkGame, Hide),
            new SysEventData(NamingRule.Evt_GameOver, OnEventGameStop),
            new SysEventData(NamingRule.Evt_GameLose, OnEventGameStop),
            new SysEventData(NamingRule.Evt_StartGame, OnEventGameStart) 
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
    }
    protected override void OnHided(IEvent evt) {
    }
    private void UIEvents() {
        m_pauseBtn.m_button.onClick.AddListener(OnClicked_Pause);
    }
    private void OnClicked_Pause() {
        // A click outside the start-to-stop window raises nothing.
        if (m_isGamePlaying) {
            GameSystem.EventMgr.TriggerEvent( new GameEvent(NamingRule.Evt_GamePause, m_linkGameType));
        }
    }
    private bool OnEventGameStart(IEvent evt) {
        m_isGamePlaying = true;
        return false;
    }
    private bool  OnEventGameStop(IEvent evt) {
        m_isGamePlaying = false;
        return false;
    }

    public void SetScoreLine(int targetScore, float[] scoreLine, LinkGameType linkGameType) {
        // Bubble returns early and leaves the score line in m_uiScore untouched.
        if (linkGameType == LinkGameType.bubble) {
            m_uiscoreHighest.gameObject.SetActive(false);
            m_uiScore.SetStarsIsVisible(false);
            return;
        }
        m_uiscoreHighest.gameObject.SetActive(true);
        m_uiScore.SetScores(targetScore, scoreLine);
        m_uiScore.SetStarsIsVisible(true);
    }

    public void UpdateScore(int score, int addScore, int stars, LinkGameType linkGameType) {
        // The highest score is tracked only for non-bubble games, while the score display updates
        // for every type.
        if (linkGameType != LinkGameType.bubble) {
            m_uiscoreHighest.UpdateHighScore(score);
        }
        m_uiScore.ShowScore(score, addScore, stars);
    }

    public void ShowCurLevel(int levelID, LinkGameType linkGameType) {
        // Cached here so later pause events report this game type.
        m_linkGameType = linkGameType;
        if (m_linkGameType != LinkGameType.bubble)
        {
            m_levelObj.gameObject.SetActive(true);
            m_curLevelData.text = levelID.ToString();
        }
        else
        {
            m_levelObj.gameObject.SetActive(false);
        }
    }

}
