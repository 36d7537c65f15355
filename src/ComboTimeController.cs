/*
 * Runs the countdown for the current combo and keeps the combo UI showing it. SetComboType must be
 * called first, to choose between the typed and untyped combo widgets and their time windows.
 * UpdateCombo then refills the window on each combo, and Update counts it down every frame,
 * raising PauseCombo when it reaches zero. Game events pause, resume or reset the countdown.
 */
using UnityEngine;

public class ComboTimeController : MonoBehaviour
{
	[SerializeField]
	private UITypeCombo	m_uiComboWithType;
	[SerializeField]
	private UICombo		m_uiComboNoType;
	
	/// <summary>
	/// Seconds left in the combo window; UpdateCombo refills it and Update clamps it at 0.
	/// </summary>
	private float		m_timeRemain = 0;
	private bool		m_isPause		= false;
	private bool		m_isComboWithType = false;
	/// <summary>
	/// The widget chosen by SetComboType; Update writes the remaining time to it on every unpaused
	/// frame.
	/// </summary>
	private UICombo		m_uiCombo = null;

	private void Awake ()
	{
		AddEventsListener();
	}

	void OnDestroy ()
	{
		DetachListener();
	}

	void Update ()
	{
		if(!m_isPause)
		{
			m_timeRemain -= Time.deltaTime;
			if( m_timeRemain <= 0 )
			{
				// The pause flag is not set here, so while the timer stays unpaused, PauseCombo is
				// raised on every frame with the time at 0.
				m_isPause = false;
				m_timeRemain = 0;
				GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.PauseCombo,null));
			}
			m_uiCombo.UpdateTime(m_timeRemain);
		}
		
	}
	private void AddEventsListener()
	{
		GameSystem.EventMgr.AddListener((int)EEventType.StartTiming, ResumeTiming);
		GameSystem.EventMgr.AddListener((int)EEventType.PauseTiming, PauseTiming);
		// Stopping is handled like pausing; only the four events below also hide the combo.
		GameSystem.EventMgr.AddListener((int)EEventType.StopTiming, PauseTiming);
		GameSystem.EventMgr.AddListener((int)EEventType.LevelComplete, ResetCombo);
		GameSystem.EventMgr.AddListener((int)EEventType.TimeLose, ResetCombo);
		GameSystem.EventMgr.AddListener((int)EEventType.NewGame,	ResetCombo);
		GameSystem.EventMgr.AddListener((int)EEventType.ResetCombo,ResetCombo);
	}

	private void DetachListener()
	{
		GameSystem.EventMgr.DetachListener((int)EEventType.StartTiming, ResumeTiming);
		GameSystem.EventMgr.DetachListener((int)EEventType.PauseTiming, PauseTiming);
		GameSystem.EventMgr.DetachListener((int)EEventType.StopTiming, PauseTiming);
		GameSystem.EventMgr.DetachListener((int)EEventType.LevelComplete, ResetCombo);
		GameSystem.EventMgr.DetachListener((int)EEventType.TimeLose, ResetCombo);
		GameSystem.EventMgr.DetachListener((int)EEventType.NewGame, ResetCombo);
		GameSystem.EventMgr.DetachListener((int)EEventType.ResetCombo,ResetCombo);
	}

	private bool ResumeTiming(IEvent evt)
	{
		m_isPause = false;
		return false;
	}

	private bool ResetCombo(IEvent evt = null)
	{
		m_isPause = true;
		if( m_uiCombo != null )
		{
			m_uiCombo.HideCombo();
		}
		return false;
	}

	private bool PauseTiming(IEvent evt)
	{
		m_isPause = true;
		return false;
	}

	/// <summary>
	/// With bin types the window is COMBO_TOTAL_TIME, otherwise COMBO_NO_TYPE_TOTAL_TIME.
	/// </summary>
	public void SetComboType(bool isComboWithGarbageType)
	{
		m_isComboWithType = isComboWithGarbageType;
		if(m_isComboWithType)
		{
			m_uiCombo = m_uiComboWithType;
			m_uiCombo.SetComboTime(LinkGameConst.COMBO_TOTAL_TIME);
		}
		else
		{
			m_uiCombo = m_uiComboNoType;
			m_uiCombo.SetComboTime(LinkGameConst.COMBO_NO_TYPE_TOTAL_TIME);
		}
	}

	public void UpdateCombo(int combo, GarbageType garbageType )
	{
		// A combo of 0 or less resets instead. The pause flag is cleared in both branches, which
		// overrides the pause that ResetCombo has just set.
		if( combo > 0 )
		{
			if(m_isComboWithType)
			{
				m_timeRemain = LinkGameConst.COMBO_TOTAL_TIME;
				m_uiComboWithType.UpdateCombo(combo, garbageType);
			}
			else
			{
				m_timeRemain = LinkGameConst.COMBO_NO_TYPE_TOTAL_TIME;
				m_uiComboNoType.UpdateCombo(combo);
			}
		}
		else
		{
			ResetCombo();
		}
		m_isPause = false;
	}
}
