/*
 * On the win screen, rolls the remaining time down to zero and the total score up from the score
 * before the bonus, writing each step into its text. One flag per roller tracks progress. The
 * caller's callback runs when the score roll ends, and the roller callbacks are cleared only after
 * both rolls have finished.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UIAddTimeBounce : MonoBehaviour {
    [SerializeField] private UIRollingNumber m_timeRolling;
    [SerializeField] private UIRollingNumber m_totalScoreRolling;
    [SerializeField] private DaldanexText m_timeTx;
    [SerializeField] private DaldanexText m_totalScoreTx;
    private int m_totalScore;
    private Action m_onFinished;
    private bool m_isRemainTimeRolling;
    private bool m_isTotalScoreRolling;
    /// <summary>
    /// The caller must set m_totalScore to include m_addScore beforehand. For example, total 1200
    /// with add 200 rolls the score from 1000 to 1200.
    /// </summary>
    public void PlayAddTimeBounce(WinData winData, Action onFinished) {
        m_isRemainTimeRolling = true;
        m_isTotalScoreRolling = true;
        m_totalScore = winData.m_totalScore;
        m_onFinished = onFinished;

        m_timeRolling.SetNumber(winData.m_remainTime);
        m_timeRolling.m_onRollingNumber = UpdateTime;
        m_timeRolling.m_onRollingFinished = OnRemainTimeRollingFinished;
        m_timeRolling.UpdateNumber(0);

        m_totalScoreRolling.SetNumber(winData.m_totalScore - winData.m_addScore);
        m_totalScoreRolling.m_onRollingNumber = UpdateTotalScore;
        m_totalScoreRolling.m_onRollingFinished = OnTotalScoreRollingFinished;
        m_totalScoreRolling.UpdateNumber(m_totalScore);
    }

    private void UpdateTime(float remainTime) {
       
        // One decimal place, e.g. 12.34 shows as 12.3.
        m_timeTx.Text = remainTime.ToString("F1");
    }
    private void UpdateTotalScore(float totalScore) {
        // The cast truncates, e.g. 999.7 shows 999.
        m_totalScoreTx.Text = ((int)totalScore).ToString();
    }

    private void OnRemainTimeRollingFinished() {
        m_isRemainTimeRolling = false;
        Reset();
    }

    private void OnTotalScoreRollingFinished() {
        // The finish callback runs before the flag is cleared, so it can fire while the time roll
        // is still going.
        m_onFinished?.Invoke();
        m_isTotalScoreRolling = false;
        Reset();
    }

    /// <summary>
    /// Does nothing until both flags are false, so whichever roll finishes last performs the
    /// clearing.
    /// </summary>
    private void Reset() {
        if (!m_isTotalScoreRolling && !m_isRemainTimeRolling) {
            m_totalScore = 0;
            m_onFinished = null;
            m_timeRolling.m_onRollingNumber = null;
            m_totalScoreRolling.m_onRollingNumber = null;
            m_totalScoreRolling.m_onRollingFinished = null;
        }
    }
}
