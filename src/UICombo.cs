/*
 * Shows the combo count with two timer bars on either side. UpdateCombo writes the count, refills
 * both bars and replays the decoration animations and particles. The caller then feeds UpdateTime
 * with the seconds left, and each bar fills to remaining divided by total. At zero or below the
 * combo hides, and Game_Over and Level_Restart hide it as well.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消除combo显示
/// </summary>
public class UICombo : MonoBehaviour
{
    /// <summary>
    /// 组合的数量
    /// </summary>
    [SerializeField]
    protected Text m_comboData;

    /// <summary>
    /// 时间条左侧
    /// </summary>
    [SerializeField]
    private DaldanexSlider m_comboTimeBarLeft;

    /// <summary>
    /// 时间条右侧
    /// </summary>
    [SerializeField]
    private DaldanexSlider m_comboTimeBarRight;


    /// <summary>
    /// combo的根节点
    /// </summary>
    [SerializeField]
    private GameObject m_comboRoot;

    /// <summary>
    /// 控制光效等
    /// </summary>
    [SerializeField]
    private Animation m_comboDecorationAni;

    /// <summary>
    /// 控制光效1 的粒子效果
    /// </summary>
    [SerializeField]
    private ParticleSystem m_leftparticle;

    /// <summary>
    /// 控制光效2 的粒子效果
    /// </summary>
    [SerializeField]
    private ParticleSystem m_rightParticle;

    /// <summary>
    /// 控制光效1 的动画
    /// </summary>
    [SerializeField]
    private Animation m_leftEffectAni;

    /// <summary>
    /// 控制光效2 的动画
    /// </summary>
    [SerializeField]
    private Animation m_rightEffectAni;

    /// <summary>
    /// 数字的动画
    /// </summary>
    [SerializeField]
    private Animation m_dataAni;

    /// <summary>
    /// 播放的音效
    /// </summary>
    [SerializeField]
    private AudioClipData m_audio;

    /// <summary>
    /// Seconds that match a full bar; 3 by default, replaced by SetComboTime.
    /// </summary>
    private float m_totalTime = 3f;
    private float m_timeRemain;

    private void Awake()
    {
        GameSystem.EventMgr.AddListener(EEventType.Game_Over, Hide);
        GameSystem.EventMgr.AddListener(EEventType.Level_Restart, Hide);
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(EEventType.Game_Over, Hide);
        GameSystem.EventMgr.DetachListener(EEventType.Level_Restart, Hide);
    }

    /// <summary>
    /// Event adapter; both subscribed events just hide the combo.
    /// </summary>
    private bool Hide(IEvent evt)
    {
        HideCombo();
        return false;
    }

    /// <summary>
    /// Sets the denominator for the bar ratio in UpdateTime and the value UpdateCombo refills to.
    /// </summary>
    public void SetComboTime(float comboTime)
    {
        m_totalTime = comboTime;
    }

    public void UpdateTime(float remainTime)
    {
        // Zero or negative time hides the combo and leaves the bars as they were.
        if (remainTime <= 0)
        {
            HideCombo();
            return;
        }
        m_timeRemain = remainTime;

        // For example, a total of 3 with 1.5 remaining sets both bars to 0.5.
        float fillRatio = m_timeRemain / m_totalTime;

        m_comboTimeBarLeft.m_slider.value = fillRatio;
        m_comboTimeBarRight.m_slider.value = fillRatio;
    }

    /// <summary>
    /// 展示combo效果
    /// </summary>
    private void ShowCombo()
    {
        m_comboRoot.SetActive(true);
        m_comboDecorationAni.Play();
        m_dataAni.Play();

        m_leftparticle.gameObject.SetActive(true);
        m_leftEffectAni.Play();
        m_leftparticle.Play();

        m_rightParticle.gameObject.SetActive(true);
        m_rightEffectAni.Play();
        m_rightParticle.Play();
    }

    /// <summary>
    /// 隐藏combo柱
    /// </summary>
    public void HideCombo()
    {
        // Only the root is deactivated; the count text and bar values stay for the next ShowCombo.
        m_comboRoot.SetActive(false);
    }

    /// <summary>
    /// 设置combo数量
    /// </summary>
    /// <param name="combo">连击次数</param>
    public void UpdateCombo(int combo)
    {
        // Passing the full total sets both bars to 1 before the animations restart.
        UpdateTime(m_totalTime);
        ShowCombo();
        m_comboData.text = combo.ToString();
    }
}
