/*
 * On Start, wires the boss-entry button to switch to the EnterBossLevel state, and shows the
 * new-level badge if any saved boss level record is flagged new.
 */
using UnityEngine;

/// <summary>
/// Boss关入口
/// </summary>
public class UIBossLevelEntrance : MonoBehaviour 
{
	public DaldanexButton m_BossSysBtn; // 进入Boss关按钮
	//是否有新关卡出来
	public DaldanexImage m_hadNewBosslevel;
	public DaldanexAnimation m_hadNewAnimation;
	
	private void Start()
	{
		m_BossSysBtn.m_button.onClick.AddListener(EnterBossSys);
		bool isNewlevel = false;
		foreach(ObjBossLevelRecord record in GamePlayer.Instance.Obj.BossLevels.BossLevels)
		{
			if(record.IsNewLevel)
			{
				isNewlevel = true;
				break;
			}
		}
		m_hadNewBosslevel.gameObject.SetActive(isNewlevel);
		DaldanexAnimation.PlayMode playMode = DaldanexAnimation.PlayMode.STOP;
		if(isNewlevel)
		{
			playMode = DaldanexAnimation.PlayMode.PLAY;
		}
		// The animation is optional; when it is set, it plays while the badge shows and stops
		// otherwise.
		if(m_hadNewAnimation != null)
		{
			m_hadNewAnimation.Play(playMode);
		}
	}

	private void EnterBossSys()
	{
		GameRoot.SwitchToState(EGameStateType.EnterBossLevel);		
	}
}
