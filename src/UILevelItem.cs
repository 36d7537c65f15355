/*
 * Drives one entry in the level list. After LevelData is assigned, InitLevelItem works out whether
 * the level is locked, unlocked or complete from the player's saved level records. It then
 * switches the lock image, the name label and the star icons to match. A click on an entry that
 * isn't locked checks the player's hearts. It then enters the level and saves, or raises a
 * hearts-empty event. The hearts themselves are not spent here. They are spent by whatever listens
 * for the hearts_full event this raises.
 */
using UnityEngine;
using UnityEngine.Events;

public class UILevelItem : MonoBehaviour
{
    [SerializeField]
    private DaldanexButton m_levelBtn;
    [SerializeField]
    private DaldanexImage m_lockImage;
    [SerializeField]
    private DaldanexText m_levelName;
    [SerializeField]
    private UIGreenEnergy[] m_greenEnergys;
    [SerializeField]
    private DaldanexAnimation m_unlockAnim;
    [SerializeField]
    private DaldanexImage m_levelMoveImage;
    [SerializeField]
    private DaldanexImage m_levelReviveImage;
    [SerializeField]
    private DaldanexImage m_levelSplitImage;

    /// <summary>
    /// Must be set before InitLevelItem runs, because both the name and the state lookup read it.
    /// </summary>
    public LEVELS_DATA LevelData { get; set; }
    /// <summary>
    /// Set only by SetLevelState; the default value before InitLevelItem runs is whatever
    /// LevelState's zero value is.
    /// </summary>
    private LevelState m_levelState;

    private void Awake()
    {
        for (int i = 0; i < m_greenEnergys.Length; i++)
        {
            m_greenEnergys[i].Init();
        }
    }

    void Start () {
        // Registered in Start, so a click can reach OnClicked_EnterGame only after InitLevelItem
        // has usually set the state.
        m_levelBtn.m_button.onClick.AddListener(OnClicked_EnterGame);
	}

    private void OnClicked_EnterGame()
    {
        if (m_levelState == LevelState.LOCK)
            return;

        // The level is entered and saved before the hearts_full event fires. The spending of
        // hearts and the switch to battle happen in that event's handlers.
        if (Singleton<GamePlayer>.Instance.Obj.Heart.CheckHeartEnough(LinkGameConst.NORMAL_LEVEL_SPEND_HEART))
        {
            Singleton<GamePlayer>.Instance.EnterLevel(LevelData.ID);
            Singleton<GameSaver>.Instance.Save();

            GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.hearts_full));
        }
        else
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.hearts_empty));
        }
    }

    private void LevelComplete()
    {
        m_levelName.gameObject.SetActive(true);
        m_lockImage.gameObject.SetActive(false);
        ObjLevelRecord level = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(LevelData.ID);
        // All icons are emptied first, so a lower BestStars after a re-init doesn't leave stale
        // filled icons. The record is assumed to exist and to have BestStars no larger than the
        // number of icons.
        for (int i = 0; i < m_greenEnergys.Length; i++)
        {
            m_greenEnergys[i].Empty();
        }
        for (int i = 0; i < level.BestStars; i++)
        {
            m_greenEnergys[i].Full();
        }
    }
    private void LevelLock()
    {
        m_levelName.gameObject.SetActive(false);
        m_lockImage.gameObject.SetActive(true);
        for (int i = 0; i < m_greenEnergys.Length; i++)
        {
            m_greenEnergys[i].Init();
        }
    }
    private void LevelUnlock()
    {
        m_levelName.gameObject.SetActive(true);
        m_lockImage.gameObject.SetActive(false);
        for (int i = 0; i < m_greenEnergys.Length; i++)
        {
            m_greenEnergys[i].Init();
        }
        // Uses the second clip of the unlock animation, so at least two clips must be assigned.
        m_unlockAnim.Play(DaldanexAnimation.PlayMode.once, m_unlockAnim.Clips[1]);
    }

    public void InitLevelItem()
    {
        m_levelName.Text = LevelData.NAME;
        this.name = LevelData.NAME;
        // Every icon is emptied before the state handler runs. Lock and unlock then call Init
        // again, and complete refills the earned stars.
        foreach (var item in m_greenEnergys)
        {
            item.Empty();
        }
        SetLevelState();
        HandleLevelState(m_levelState);
    }
    private void SetLevelState()
    {
        // A saved record's state takes priority over the prerequisite rules below.
        ObjLevelRecord level = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(LevelData.ID);
        if (level != null)
        {
            m_levelState = level.LevelState;
        }
        else
        {
            // REQUIRE 0 marks a level with no prerequisite, so it starts unlocked even without a
            // saved record.
            if (LevelData.REQUIRE == 0)
            {
                m_levelState = LevelState.UNLOCK;
            }
            else
            {
                // Without its own record, a level unlocks only if the record for its REQUIRE level
                // exists and is COMPLETE. A missing record or any other state keeps it locked.
                ObjLevelRecord preLevel = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(LevelData.REQUIRE);

                if (preLevel == null)
                {
                    m_levelState = LevelState.LOCK;
                }
                else
                {
                    if (preLevel.LevelState == LevelState.COMPLETE)
                    {
                        m_levelState = LevelState.UNLOCK;
                    }
                    else
                    {
                        m_levelState = LevelState.LOCK;
                    }

                }

            }

        }
    }

    private void HandleLevelState(LevelState state)
    {
        switch (state)
        {
            case LevelState.LOCK:
                LevelLock();
                break;
            case LevelState.UNLOCK:
                LevelUnlock();
                break;
            case LevelState.COMPLETE:
                LevelComplete();
                break;
            default:
                break;
        }
    }


}
