/*
 * Level-selection screen. Through UIBase's event map, it opens on choose_level_once and closes on
 * choose_level_over. Each opening rebuilds the list of UILevelItem entries from the level table
 * and shows the total stars earned. A hearts_full event, raised when an entry is clicked with
 * enough hearts, spends the hearts and plays the heart animation. When that animation finishes,
 * the game switches to the battle state.
 */
using UnityEngine;

public class UILevels : UIBase
{
    public UILevelItem m_levelPrefab;
    public Transform m_levelParent;
    public DaldanexText m_greenEnergyTx;
    public UIHeart m_uiHeart;

    protected override SysEventData[] GetUIEventMap()
    {
        return new SysEventData[]
        {
            new SysEventData( (int)EEventType.choose_level_once,Show ),
            new SysEventData( (int)EEventType.choose_level_over, Hide),
            new SysEventData( (int)EEventType.hearts_full, OnEventSpendHeart)
        };
    }

    protected override void OnAwaked()
    {
        // Wired in OnAwaked so the callback is in place before any spend animation can play.
        m_uiHeart.m_onSpendHeartAnimDone = OnSpendHeartAnimDone;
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
        InitLevelsList();
        m_uiHeart.Show();
    }
    protected override void OnHided(IEvent evt)
    {

    }
    private void UIEvents()
    {
    }
    private bool OnEventSpendHeart(IEvent evt)
    {
        Singleton<GamePlayer>.Instance.SpendHeart(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
        // The animation starts after SpendHeart, so the UpdateHeart inside it already shows the
        // reduced count.
        m_uiHeart.PlaySpendHeartAnim(LinkGameConst.NORMAL_LEVEL_SPEND_HEART);
        return false;
    }
    private void OnSpendHeartAnimDone()
    {
        GameRoot.SwitchToState(EGameStateType.battle);
    }

    public void InitLevelsList()
    {
        // Old entries are cleared first, so repeated openings don't stack duplicate items.
        DaldanexUITool.ClearChildren(m_levelParent);

        foreach (var levelData in DICT_LEVELS.Para.Values)
        {
            UILevelItem levelItem = Instantiate(m_levelPrefab);
            levelItem.LevelData = levelData;
            // The item is initialised before it is parented; localScale is then reset to one after
            // SetParent.
            levelItem.InitLevelItem();
            levelItem.transform.SetParent(m_levelParent);
            levelItem.transform.localScale = Vector3.one;
        }

        int greenEnergyCount = 0;
        // The total covers every saved level record, not only the levels listed in the table loop
        // above.
        for (int i = 0; i < Singleton<GamePlayer>.Instance.Obj.Levels.Levels.Count; i++)
        {
            greenEnergyCount += Singleton<GamePlayer>.Instance.Obj.Levels.Levels[i].BestStars;
        }
        m_greenEnergyTx.Text = greenEnergyCount.ToString();
    }
}
