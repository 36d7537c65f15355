/*
 * Drives the lucky-draw button. Clicking it fires the opendialog_drawprize event, and the red dot
 * and looping button animation stay on only while the player's LuckyDraw.CheckCanDraw() is true.
 * That state is read once in Start and again each time event 46 arrives, the same event the reward
 * popup listens to.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowLuckyDraw : MonoBehaviour
{
    public DaldanexButton m_ShowDrawBtn;

    public DaldanexImage m_redDot;

    public DaldanexAnimation m_btnAnimation;
    void Awake()
    {
        GameSystem.EventMgr.AddListener(46, OnLuckyDrawFinished);
    }

    // Use this for initialization
    void Start()
    {
        m_ShowDrawBtn.m_button.onClick.AddListener(LuckyDraw);
        UpdateLuckyDrawState();
    }

    void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(46, OnLuckyDrawFinished);
    }

    private void LuckyDraw()
    {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(EventTypeConst.opendialog_drawprize));
    }

    private void UpdateLuckyDrawState()
    {
        bool canDraw = Singleton<GamePlayer>.Instance.Obj.LuckyDraw.CheckCanDraw();
        m_redDot.gameObject.SetActive(canDraw);
        // Stop is the default; Loop is chosen only when a draw is available.
        DaldanexAnimation.PlayMode mode = DaldanexAnimation.PlayMode.Stop;
        if (canDraw)
        {
            mode = DaldanexAnimation.PlayMode.Loop;
        }
        m_btnAnimation.Play(mode);
    }

    private bool OnLuckyDrawFinished(IEvent evt)
    {
        UpdateLuckyDrawState();
        return false;
    }
}
