/*
 * Counts a level's remaining time down each frame, updates the time text and the low-time warning,
 * and raises an out-of-time event when the count reaches zero. Event listeners added in Awake
 * drive a three-state machine. The start event sets Timing, while pause, win, lose and game over
 * set Stop. Update does work only in Timing, and turns End into a single out-of-time event before
 * going back to Stop. A second countdown, m_nextShowInkTime, runs beside the first and raises a
 * trash-state event when it runs out; it is armed from a fraction of the remaining time.
 * SetLevelTime loads the level's time before the start event, and the public methods add or
 * subtract time.
 */
using UnityEngine;
using DG.Tweening;

public class TimeController : MonoBehaviour {
    [SerializeField] private UITime m_uiTime;
    [SerializeField] private UITimeScreen m_uiTimeScreen;
    private float m_totalTime;
    private float m_timeRemain;
    /// <summary>
    /// Starts as Stop, so Update does nothing until the start event arrives.
    /// </summary>
    private TimingState m_timingState = TimingState.Stop;
    /// <summary>
    /// Zero means disarmed: UpdateShowInkTime skips while it is zero, and it is set back to zero
    /// after firing, so each arming fires at most once.
    /// </summary>
    private float m_nextShowInkTime = 0;
    public float RemainTime { get { return m_timeRemain; } }

    private void Awake() {
        // Each listener added here is detached with the same event and handler in OnDestroy; keep
        // the two lists matched when adding or removing events.
        GameSystem.EventMgr.AddListener(NamingRule.Evt_StartUpdateTime, StartUpdateTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_GamePause, StopUpdateTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_GameWin, StopUpdateTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_GameLose, StopUpdateTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_GameOver, EndUpdateTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_RevivePlayer, OnRevive);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_BattleStart, HideSetNextShowInkTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_BounceEnd, BounceSetNextShowInkTime);
        GameSystem.EventMgr.AddListener(NamingRule.Evt_GameReplay, HideSetNextShowInkTime);
    }

    private void OnDestroy() {
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_StartUpdateTime, StartUpdateTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_GamePause, StopUpdateTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_GameWin, StopUpdateTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_GameLose, StopUpdateTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_GameOver, EndUpdateTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_RevivePlayer, OnRevive);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_BattleStart, HideSetNextShowInkTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_BounceEnd, BounceSetNextShowInkTime);
        GameSystem.EventMgr.DetachListener(NamingRule.Evt_GameReplay, HideSetNextShowInkTime);
    }
    private void Update() {
        if (m_timingState == TimingState.Stop) {
            return;
        }
        if (m_timingState == TimingState.Timing) {
            UpdateTime();
            UpdateShowInkTime();
        }
        // End is set only inside UpdateTime, so this runs on the same frame the count hits zero.
        // Switching to Stop before raising the event makes out-of-time fire once.
        if (m_timingState == TimingState.End) {
            m_timingState = TimingState.Stop;
            GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_OutTime));
        }
    }
    private void UpdateTime() {
        // Time.deltaTime is scaled, so a zero Time.timeScale freezes the countdown.
        m_timeRemain -= Time.deltaTime;
        if (m_timeRemain <= 0) {
            m_timeRemain = 0;
            m_timingState = TimingState.End;
        }
        m_uiTime.SetTimeText(m_timeRemain);
        // The warning shows only strictly between 0 and 10 seconds. For example, 9.5 shows it, a
        // clamped 0 hides it, and time added that lifts the count to 10 or more hides it on the
        // next timed frame.
        if (m_timeRemain > 0 && m_timeRemain < 10) {
            m_uiTimeScreen.Show();
            m_uiTime.PlayTimeLess();
        } else {
            m_uiTimeScreen.Hide();
            m_uiTime.StopTimeLess();
        }
    }

    private void UpdateShowInkTime() {
        if (m_nextShowInkTime == 0) {
            return;
        }
        m_nextShowInkTime -= Time.deltaTime;
        if (m_nextShowInkTime <= 0) {
            m_nextShowInkTime = 0;
            GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_SetAllTrashState));
        }
    }

    private bool HideSetNextShowInkTime(IEvent evt) {
        // Re-arms the trash countdown as a fraction of what is left. For example, 60 seconds
        // remaining gives 60 × SHOW_INK_TIME_RATIO seconds until the trash-state event.
        m_nextShowInkTime =  m_timeRemain * LinkGameConst.SHOW_INK_TIME_RATIO;
        Debugger.Log("[dev] 下次选择垃圾桶的剩余时间 {0}", m_nextShowInkTime);
        return false;
    }

    private bool BounceSetNextShowInkTime(IEvent evt) {
        // The delay is re-armed from the time left before the 5-second bonus is added, so the
        // bonus does not stretch the delay.
        HideSetNextShowInkTime(evt);
        AddTime(5f);
        return false;
    }
    private bool OnRevive(IEvent evt) {
        // Only adds time and raises game continue; the timing state is not changed here.
        Revive();
        GameSystem.EventMgr.TriggerEvent(new GameEvent(NamingRule.Evt_GameContinue));
        return false;
    }

    private bool StartUpdateTime(IEvent evt) {
        m_timingState = TimingState.Timing;
        return false;
    }
    private bool StopUpdateTime(IEvent evt) {
        m_timingState = TimingState.Stop;
        m_uiTime.StopTimeLess();
        m_uiTimeScreen.Hide();
        return false;
    }
    private bool EndUpdateTime(IEvent evt) {
        m_timingState = TimingState.Stop;
        m_uiTime.StopTimeLess();
        m_uiTimeScreen.Hide();
        return false;
    }
    public void Revive() {
        AddTime(LinkGameConst.REVIVE_ADD_TIME);
    }
    public void UseAddTime() {
        AddTime(LinkGameConst.PROP_ADD_TIME);
    }
    /// <summary>
    /// Does not touch the timing state: time added while stopped stays frozen until the start
    /// event.
    /// </summary>
    private void AddTime(float time) {
        m_uiTime.ShowAddTime(time);
        m_timeRemain += time;
        m_uiTime.SetTimeText(m_timeRemain);
    }

    public void SetLevelTime(int time) {
        // Sets total and remaining time together; this is a whole-second value from the caller.
        m_timeRemain = m_totalTime = time;
        m_uiTime.SetTimeText(m_timeRemain);
    }

    public void LoseTime() {
        // There is no clamp here. A negative result is caught on the next timed frame, which
        // clamps it to zero and ends the countdown.
        m_timeRemain -= LinkGameConst.ERROR_LOSE_TIME;
        m_uiTime.ShowLoseTime(LinkGameConst.ERROR_LOSE_TIME);
        m_uiTime.SetTimeText(m_timeRemain);
    }
}
