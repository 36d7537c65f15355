/*
 * Boss level map screen. It shows itself as soon as it awakes, and again on UI_ShowBossLevel. Each
 * show displays the player's total green energy and re-initialises every slot from the boss level
 * table. When the first slot is unlocked and its newbie guide is pending, it spawns the teacher
 * once and triggers the guide mask; the back button returns to the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UI = UnityEngine.UI;

public class UIBossLevels : UIBase 
{
	public List<UIBossLevelItem> m_levelBossList;
	
	public DaldanexButton m_backBtn;
	
	public UI.Text m_greenEnergyTx;
	
	public Teacher m_teacherPrefab;
	
	public Transform m_teacherParent;

	private Teacher m_teacher;

	private const int BOSS_LEVEL_MAP_NEWBIE_GUIDE_ID = 1200019; // Boss关卡渲染组件新手引导TriggerID

	protected override SysEventData[] GetUIEventMap()
	{
		return new SysEventData[]
		{
			new SysEventData((int)EventID_UI.UI_ShowBossLevel,Show),
			new SysEventData((int)EventID_UI.UI_HideBossLevel,Hide)
		};
	}
	
	#region UIBase 
	
	protected override void OnAwaked()
	{
		Show();
	}
	
	protected override void OnStarted()
	{
		UIEvents();
	}
	
	protected override void OnDestroyed()
	{
		
	}
	
	protected override void OnShowed(IEvent evt)
	{
		//显示当前所有boss关卡
		InitBossLevelsList();
		///如果关卡地图是第一张解锁的
		///弹出老师
		if (m_levelBossList[0].LevelState == LevelState.UNLOCK) 
		{
			// 如果 开启新手引导
			if (GamePlayer.Instance.Obj.IsNeedShowNewbieGuide(BOSS_LEVEL_MAP_NEWBIE_GUIDE_ID)) 
			{
				// The teacher is created only once per screen instance, so repeated shows neither
				// add more teachers nor trigger the mask again.
				if (m_teacher == null) 
				{
					m_teacher = Instantiate(m_teacherPrefab);
					
					// Passing false keeps the prefab's local layout instead of its world position.
					m_teacher.transform.SetParent(m_teacherParent,false);
					
					//封装 Mask 和 Show
					GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EventID_GUIDE.GuideMaskShow,BOSS_LEVEL_MAP_NEWBIE_GUIDE_ID));
				}
			}	
			
			
		}
	}
	
	protected override void OnHided(IEvent evt)
	{
	}
	
	#endregion
	
	#region UIEvents
	
	private void UIEvents()
	{
		m_backBtn.m_button.onClick.AddListener(OnClicked_Back);
	}
	
	private void OnClicked_Back()
	{
		GameRoot.SwitchToState(EGameStateType.Menu);
	}
	
	#endregion
	/// <summary>
	/// 生成当前所有Boss关
	/// </summary>
	private void InitBossLevelsList()
	{
		int totalEnergy = GamePlayer.Instance.Obj.Levels.GetAllGreenEnergy();
		m_greenEnergyTx.text = totalEnergy.ToString();
		BOSS_LEVEL_DATA bossLevelData = null;
		for(int i = 0,count = m_levelBossList.Count; i < count; ++i)
		{
			// Slot index i uses table key i+1; a missing key leaves that slot as it was.
			if(DICT_BOSS_LEVEL.Para.TryGetValue(i+1,out bossLevelData))
			{
				m_levelBossList[i].InitLevelItem(bossLevelData,totalEnergy);
			}
		}
	}
	
	
}
