/*
 * One slot on the boss level map. InitLevelItem takes the level's config and the player's total
 * green energy and works out how much energy is still missing. SetLevelState then picks LOCK,
 * UNLOCK or COMPLETE, from the saved record or, without one, from the prerequisite level and the
 * energy, and shows the matching images. Clicking a locked slot posts a message saying why it is
 * locked; otherwise the click enters the level, saves and switches to the in-game state.
 */
using UnityEngine;

using UI = UnityEngine.UI;

public class UIBossLevelItem : MonoBehaviour 
{
	public BOSS_LEVEL_DATA BossLevelData
	{
		get;private set;
	}
	
	public LevelState LevelState
	{
		get
		{
			return m_levelState;
		}
	}

	[SerializeField]
	private UI.Text m_lockLevelName;
	
	[SerializeField]
	private UI.Text m_unlockLevelName;
	
	[SerializeField]
	private UI.Text m_needEnergy;//需要多少绿色能量
	

	[SerializeField]
	private DaldanexImage m_lessEnergyImage;
	
	[SerializeField]
	private DaldanexImage m_enoughEnergyImage;
	
	[SerializeField]
	private DaldanexImage m_lock;
	
	[SerializeField]
	private DaldanexImage m_unlock;
	
	[SerializeField]
	private DaldanexButton m_levelBtn;

	[SerializeField]
	private DaldanexImage m_passImage;

	private LevelState m_levelState;

	private LevelState m_requireLevelState;

	private int m_totalEnergy;

	private int m_requireEnergy;

	/// <summary>
	/// Required energy minus owned energy; positive means short, zero or negative means enough.
	/// Example: require 30 and own 25 gives 5, which the locked-click message reports.
	/// </summary>
	private int m_needMoreEnergy;
	
	#region Unity Methods
	
	private void Start()
	{
		m_levelBtn.m_button.onClick.AddListener(OnClicked_EnterGame);
	}
	
	#endregion
	
	private void OnClicked_EnterGame()
	{
		// Only a LOCK slot is checked here; UNLOCK and COMPLETE slots enter the level directly.
		if(m_levelState == LevelState.LOCK)//锁住状态应该只需判断绿色能量是否足够即可
		{
			if(m_requireLevelState != LevelState.COMPLETE)
			{
				GameSystem.EventMgr.TriggerEvent(
					new GameEvent((int)EventID_UI.UI_PushMessage,"请先完成前面的关卡"));
				return;
			}
			if(m_needMoreEnergy > 0)
			{
				//绿色能量不足
				string message = string.Format("解锁关卡还需要{0}个绿色能量",m_needMoreEnergy);
				GameSystem.EventMgr.TriggerEvent(
					new GameEvent((int)EventID_UI.UI_PushMessage,message));
				return;
			}
		}
		// The entry is recorded and saved before the state switch.
		GamePlayer.Instance.EnterBossLevel(BossLevelData.ID);
		GameSaver.Instance.Save();
		GameRoot.SwitchToState(EGameStateType.InGameState);
	}
	/// <summary>
	/// 关卡通过状态
	/// </summary>
	private void LevelComplete()
	{
		LevelUnlock();
		m_passImage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 关卡锁住状态
	/// </summary>
	private void LevelLock()
	{
		m_unlock.gameObject.SetActive(false);
		m_lock.gameObject.SetActive(true);
		m_lockLevelName.text = BossLevelData.NAME;
		m_needEnergy.text = m_requireEnergy.ToString();
		m_lessEnergyImage.gameObject.SetActive(m_needMoreEnergy > 0);
		m_enoughEnergyImage.gameObject.SetActive(m_needMoreEnergy <= 0);
	}
	
	/// <summary>
	/// 解锁状态
	/// </summary>
	private void LevelUnlock()
	{
		m_lock.gameObject.SetActive(false);
		m_unlock.gameObject.SetActive(true);
		m_unlockLevelName.text = BossLevelData.NAME;
		
	}
	
	public void InitLevelItem(BOSS_LEVEL_DATA bossLevelData,int totalEnergy)
	{
		BossLevelData = bossLevelData;
		m_requireEnergy = BossLevelData.REQUIRE_ENERGY;
		m_totalEnergy = totalEnergy;
		m_needMoreEnergy = m_requireEnergy - m_totalEnergy;
		SetLevelState();
	}
	
	private void SetLevelState()
	{
		ObjBossLevelRecord record = GamePlayer.Instance.Obj.BossLevels.FindBossLevelRecord(BossLevelData.ID);
		// A saved record decides the state on its own; the prerequisite and energy are only
		// checked for a level that has no record yet.
		if(record != null)
		{
			m_levelState = record.LevelState;
		} 
		else
		{
			//前置关卡需要完成
			if(BossLevelData.REQUIRE != 0)
			{
				// A REQUIRE of zero means no prerequisite and counts as complete; otherwise the
				// prerequisite counts only if its record exists and is COMPLETE.
				ObjBossLevelRecord requireRecord = GamePlayer.Instance.Obj.BossLevels.FindBossLevelRecord(BossLevelData.REQUIRE);
				if(requireRecord != null)
				{
					if(requireRecord.LevelState == LevelState.COMPLETE)
					{
						m_requireLevelState = LevelState.COMPLETE;
					}
				}
			}
			else
			{
				m_requireLevelState = LevelState.COMPLETE;
			}
			//此关卡没有记录，如果绿色能量足够且前置已完成，则解锁
			//否则则锁住
			if( m_requireLevelState == LevelState.COMPLETE )
			{
				// Only with the prerequisite complete is LOCK or UNLOCK chosen here. Example:
				// require 30 with 40 owned gives -10, so the slot unlocks.
				if(m_needMoreEnergy > 0)//能量不足,锁定
				{
					m_levelState = LevelState.LOCK;
				}
				else
				{
					m_levelState = LevelState.UNLOCK;
				}
			}
		}
		
		// UNLOCK hides the pass mark explicitly; COMPLETE shows the unlocked view plus the mark.
		switch(m_levelState)
		{
			case LevelState.LOCK:		
				LevelLock();
				break;
			case LevelState.UNLOCK:
				LevelUnlock();
				m_passImage.gameObject.SetActive(false);
				break;
			case LevelState.COMPLETE:
				LevelComplete();
				break;
			default:
				break;
		}
	}

}
