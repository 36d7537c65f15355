/*
 * Shows the running score of a round. SetScores sets the target and places the first two stars on
 * an arc. Each ShowScore call pops up the added points, rolls the total text, fills the progress
 * slider and lights the earned stars. Reset runs at Start and on every NewRoundGame event, and
 * clears the slider, the score, the rolling callbacks and the stars.
 */
using UnityEngine;
using Daldanex.UI;
using UnityEngine.UI;
using Daldanex.Framework;
using DG.Tweening;

public class UIScore : MonoBehaviour {

    [SerializeField]
    UIGreenEnergy[] m_stars = new UIGreenEnergy[3];

    [SerializeField]
    DaldanexText m_addScoreTx;
    [SerializeField]
    Text m_totalScoreTx;

    [SerializeField]
    DaldanexAnimation m_addScoreAnim;

    [SerializeField] UIRollingNumber m_rollingScore;
    [SerializeField] DaldanexSlider m_gameSlider;

    [SerializeField] Transform m_startPos;

    [SerializeField] DaldanexAnimation m_totalScoreAnim;
    [SerializeField] AudioClip m_gainGreenEnergy;

    /// <summary>
    /// 最大得分
    /// </summary>
    int m_maxScore;
    /// <summary>
    /// 当前总分
    /// </summary>
    int m_score;

    void Awake()
    {
        GameSystem.EventMgr.AddListener(GameEventType.NewRoundGame, OnCreateNewGame);
    }

    public void SetStarsIsVisible(bool isVisible)
    {
        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].gameObject.SetActive(isVisible);
        }
    }

    void Start()
    {
        
        m_addScoreAnim.Hide();

        Reset();
    }

    void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(GameEventType.NewRoundGame, OnCreateNewGame);
    }

    /// <summary>
    /// 创建新游戏时，状态需重置
    /// </summary>
    /// <param name="evt"></param>
    /// <returns></returns>
    bool OnCreateNewGame(IEvent evt)
    {
        Reset();
        return false;
    }

    /// <summary>
    /// 重置为新的一块消除砖块
    /// </summary>
    void Reset()
    {
        m_gameSlider.m_slider.value = 0;

        m_score = 0;
        // Rewires the rolling counter so each rolled value is written to m_totalScoreTx; its
        // finished callback is cleared.
        m_rollingScore.m_onRollingFinished = null;
        m_rollingScore.m_onRollingNumber = OnRollingTotalScore;
        m_rollingScore.SetNumber(0);

        // Drops any leftover finished callback before hiding the added-points popup.
        m_addScoreAnim.OnForwardFinished = null;
        m_addScoreAnim.Hide();

        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].Empty();
        }

    }
    
    /// <summary>
    /// 设置分数
    /// </summary>
    /// <param name="targetScore">红线分数</param>
    /// <param name="starRatios">星球位置</param>
    public void SetScores(int targetScore, float[] starRatios)
    {
        // m_maxScore is the divisor for the slider in ShowScore, so SetScores must run before the
        // first ShowScore.
        m_maxScore = targetScore;
        #region StarPositions
        float starRatio1 = starRatios[0];
        float starRatio2 = starRatios[1];
        // The *180 and /180 cancel out, so each ratio is used directly as an angle in radians
        // times PI, e.g. 0.5 gives PI/2.
        double angle1 = starRatio1 * 180 * System.Math.PI / 180;
        double angle2 = starRatio2 * 180 * System.Math.PI / 180;
        m_stars[0].transform.SetParent(m_startPos);
        m_stars[1].transform.SetParent(m_startPos);
        // Places the first two stars on a 100 unit radius around m_startPos; starRatios needs at
        // least two entries.
        m_stars[0].transform.localPosition = new Vector3(-100 * (float)System.Math.Cos(angle1), -100 * (float)System.Math.Sin(angle1), 0);
        m_stars[1].transform.localPosition = new Vector3(-100 * ((float)System.Math.Cos(angle2)), -100 * (float)System.Math.Sin(angle2), 0);
        #endregion
    }

    /// <summary>
    /// 显示分数
    /// </summary>
    /// <param name="score">分数</param>
    /// <param name="addScore">所得分数</param>
    /// <param name="stars">星级</param>
    public void ShowScore(int score, int addScore, int stars)
    {
        m_score = score;
        m_addScoreTx.Text = string.Format("+{0}",addScore);
        m_addScoreAnim.Show();
        m_addScoreAnim.Play();
        
        m_totalScoreAnim.Play();       
        m_rollingScore.UpdateNumber(m_score);        
        // The slider shows progress toward the target, e.g. 150 of 300 gives 0.5. The float cast
        // keeps integer division from flooring the result to 0.
        m_gameSlider.m_slider.value = m_score/ (float)m_maxScore;

        UpdateStars(stars);
    }

    void OnRollingTotalScore(float score)
    {
        // Formats the rolled float with no decimals, e.g. 123.6 shows 124.
        m_totalScoreTx.text = score.ToString("f0");
    }

    void UpdateStars(int stars)
    {
        // Stars light from the first up to the given count. Ones already showing are skipped, so
        // the sound and effect play once per star, e.g. going from 1 to 2 stars plays them only
        // for the second.
        for (int i = 0; i < stars; i++)
        {
            if (!m_stars[i].IsShow)
            {
                UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_gainGreenEnergy.name);
                m_stars[i].Full();
                m_stars[i].PlayEffect();
            }
        }
    }
}
