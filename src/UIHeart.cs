/*
 * Shows the player's heart count and a countdown to the next heart recovery, and plays a "- N"
 * animation when hearts are spent. UpdateHeart reads the count and the recovery phase from the
 * player's heart object. Update then counts the remaining seconds down each frame and calls
 * UpdateHeart again when it reaches zero, so the countdown starts a new period. Hearts-change
 * events also call UpdateHeart. PlaySpendHeartAnim ignores new requests until the animation's
 * forward-finish callback clears the flag and invokes m_onSpendHeartAnimDone.
 */
using System;
using UnityEngine;

public class UIHeart : MonoBehaviour
{
    [SerializeField]
    private GameObject m_heartTx;
    [SerializeField]
    private GameObject m_recoverTimeTx;
    [SerializeField]
    private DaldanexText m_heartData;
    [SerializeField]
    private DaldanexText m_recoverTimeData;
    [SerializeField]
    private DaldanexAnimation m_loseHeartAni;
    [SerializeField]
    private DaldanexText m_minusHeartTx;
    /// <summary>
    /// Invoked after each spend animation finishes; if it is unset, the finish only hides the
    /// animation.
    /// </summary>
    public Action m_onSpendHeartAnimDone;

    private int m_remainHearts;
    /// <summary>
    /// Seconds until the next heart recovers; zero or less stops the per-frame countdown in Update.
    /// </summary>
    private float m_remainRecoverTime;
    private bool m_isPlayingUseHeartAnim;
    public bool IsPlaying
    {
        get { return m_isPlayingUseHeartAnim; }
    }

    private void Awake()
    {
        GameSystem.EventMgr.AddListener((int)EEventType.hearts_change, this.FillHeart);
        this.m_loseHeartAni.OnForwardFinished = this.OnUseHeartAnimDone;
        this.m_loseHeartAni.Hide();
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener((int)EEventType.hearts_change, this.FillHeart);
    }

    private void SetHeartText(int heartCount)
    {
        this.m_heartData.Text = string.Format("{0}", heartCount);
    }

    private void OnUseHeartAnimDone()
    {
        this.m_isPlayingUseHeartAnim = false;
        this.m_loseHeartAni.gameObject.SetActive(false);
        if (this.m_onSpendHeartAnimDone == null)
            return;
        this.m_onSpendHeartAnimDone();
    }

    private bool FillHeart(IEvent evt)
    {
        this.UpdateHeart();
        return false;
    }

    public void UpdateHeart()
    {
        this.m_remainHearts = Singleton<GamePlayer>.Instance.Obj.Heart.GetHearts();
        this.SetHeartText(this.m_remainHearts);
        int firstSpendTime = Singleton<GamePlayer>.Instance.Obj.Heart.FirstSpendTime;
        // With no recorded spend time, the heart text is refreshed but the countdown keeps its
        // previous value.
        if (firstSpendTime <= 0)
            return;
        // For example, with RECOVER_TIME 300 and 420 s since the first spend, 420 % 300 = 120 s
        // into the current period, so 180 s remain; an exact multiple gives a full 300.
        int elapsedSeconds = Singleton<Formula>.Instance.CurrentTimeStamp() - firstSpendTime;
        this.m_remainRecoverTime = elapsedSeconds % ObjHeart.RECOVER_TIME;
        this.m_remainRecoverTime = ObjHeart.RECOVER_TIME - this.m_remainRecoverTime;
    }

    private void Update()
    {
        if (this.m_remainRecoverTime <= 0f)
            return;
        this.m_remainRecoverTime -= Time.deltaTime;
        if (this.m_remainRecoverTime <= 0f)
        {
            this.m_remainRecoverTime = 0.0f;
            this.UpdateHeart();
        }
        this.SetRecoverTimeText();
    }

    private void SetRecoverTimeText()
    {
        // Skipped while the label is inactive; Show rewrites it when it becomes visible again.
        if (!this.m_recoverTimeData.gameObject.activeInHierarchy)
            return;
        if (this.m_remainHearts < ObjHeart.MAX)
            this.m_recoverTimeData.Text = string.Format("{0}:{1:00}", ((int)this.m_remainRecoverTime + 1) / 60, ((int)this.m_remainRecoverTime + 1) % 60);
        else
            this.m_recoverTimeData.Text = "FULL";
    }

    public void ShowNoTime()
    {
        this.UpdateHeart();
    }

    public void Show()
    {
        this.m_heartTx.SetActive(true);
        this.m_recoverTimeTx.SetActive(true);
        this.UpdateHeart();
        this.SetRecoverTimeText();
    }

    public void Hide()
    {
        this.m_heartTx.SetActive(false);
        this.m_recoverTimeTx.SetActive(false);
    }

    public void PlaySpendHeartAnim(int spendHeart)
    {
        // Overlapping requests are dropped, so a second spend during the animation shows no extra
        // "- N".
        if (this.m_isPlayingUseHeartAnim)
            return;
        this.m_isPlayingUseHeartAnim = true;
        this.m_loseHeartAni.Show();
        this.m_minusHeartTx.Text = string.Format("- {0}", spendHeart);
        this.m_loseHeartAni.Play(DaldanexAnimation.PlayMode.once, null);
        // The count is refreshed at the start of the animation, not when it finishes.
        this.UpdateHeart();
    }
}
