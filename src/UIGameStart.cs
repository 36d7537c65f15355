/*
 * Runs the ready-then-go intro once the map is shown. Map_Shown starts the ready animation, blocks
 * input with a mask and plays a sound. The ready animation's finish starts go, and go's finish
 * hides everything and raises Battle_Start. Start rewinds, hides and wires both animations, so it
 * must run before Map_Shown arrives.
 */
using UnityEngine;

/// <summary>
/// 游戏准备界面
/// </summary>
public class UIGameStart : MonoBehaviour
{
    [SerializeField]
    private DaldanexMask m_mask;

    [SerializeField]
    private DaldanexAnimation m_readyAnim;

    [SerializeField]
    private DaldanexAnimation m_goAnim;

    [SerializeField]
    private AudioClipData m_startAudio;

    private void Awake()
    {
        GameSystem.EventMgr.AddListener(EEventType.Map_Shown, ShowReady);
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(EEventType.Map_Shown, ShowReady);
    }

    private void Start()
    {
        // 初始化在界面Active为false
        m_mask.gameObject.SetActive(false);

        // 重置动画并隐藏界面
        m_readyAnim.Play(DaldanexAnimation.PlayMode.Rewind, null);
        m_goAnim.Play(DaldanexAnimation.PlayMode.Rewind, null);
        m_readyAnim.Hide();
        m_goAnim.Hide();
        // These callbacks chain ready to go and go to AllCompleted.
        m_readyAnim.OnForwardFinished = ShowGo;
        m_goAnim.OnForwardFinished = AllCompleted;
    }

    private bool ShowReady(IEvent evt)
    {
        m_readyAnim.Show();                          // 展示界面
        m_readyAnim.Play(DaldanexAnimation.PlayMode.Forward, null);   // 播放特效
        m_mask.gameObject.SetActive(true);           // 打开遮罩避免与其他动画一同播放导致动画错乱
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_startAudio);
        return false;
    }

    private void ShowGo()
    {
        m_readyAnim.Hide();
        m_goAnim.Show();
        m_goAnim.Play(DaldanexAnimation.PlayMode.Forward, null);
    }

    private void AllCompleted()
    {
        m_readyAnim.Hide();
        m_goAnim.Hide();
        // Lifting the mask before Battle_Start lets the board take input as the battle begins.
        m_mask.gameObject.SetActive(false);

        //开始计时
        GameSystem.EventMgr.TriggerEvent(new GameEvent(EEventType.Battle_Start));
    }
}
