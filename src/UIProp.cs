/*
 * Drives one prop button. Start finds the player's item for the prop type through DICT_PROP, shows
 * its count and hooks up the click. A click that passes the cooldown and stock checks raises the
 * UseProp event for that type, spends one item, saves, and starts the UIPropCD countdown.
 */
using UnityEngine;
using Daldanex.UI;
using Daldanex.Framework;
using Daldanex.ClientMgr;
using Daldanex.Utils;

public class UIProp : MonoBehaviour {
   

    [SerializeField]
    DaldanexButton m_button;
    [SerializeField]
    DaldanexText m_countTx;
    [SerializeField]
    UIPropCD m_cd;
    [SerializeField]
    PropType m_type;
    [SerializeField]
    DaldanexAnimation m_anim;

    ObjItem m_objItem;

    /// <summary>
    /// 道具类型
    /// </summary>
    public PropType Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    /// <summary>
    /// Reads the count live from the item, so it is 0 when no item was found for the type.
    /// </summary>
    public int ItemCount
    {
        get
        {
            if(m_objItem != null)
            {
                return m_objItem.Count;
            }
            return 0;
        }
    }

    void Start()
    {
        PROP_DATA propData = null;
        // If the type has no entry, m_objItem stays null, ItemCount stays 0 and a click never
        // fires a prop.
        if(DICT_PROP.Para.TryGetValue((int)Type, out propData))
        {
            m_objItem = Singleton<GamePlayer>.Instance.Obj.FindItem(propData.ITEM);
        }
        m_countTx.gameObject.SetActive(true);
        UpdateCount();

        m_button.m_button.onClick.AddListener(OnClicked_UseProp);
    }

    void OnClicked_UseProp()
    {
        if(!m_cd.CanClick)
        {
            Debugger.Log("道具CD中");
            return;
        }
        // Zero stock stops the click before the animation and the event, so nothing is spent.
        if(ItemCount == 0)
        {
            return;
        }
        m_anim.Play();
        UseProp();
        UpdateCount();
    }

    void UseProp()
    {
        switch (m_type)
        {
            case PropType.Refresh:
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)GameEventType.UseProp_Refresh));
                break;
            case PropType.Freeze:
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)GameEventType.UseProp_Freeze));//使用冻结道具
                break;
            case PropType.AddTime:
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)GameEventType.UseProp_AddTime));
                break;
            case PropType.Trash:
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)GameEventType.UseProp_Trash));//使用清理道具
                break;
            case PropType.Check:
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)GameEventType.UseProp_Check));
                break;
            default:
                Debugger.Log("请检查！道具类型没有定义");
                break;
        }
        if(m_objItem != null)
        {
            m_objItem.AddCount(-1);
            Singleton<GameSaver>.Instance.Save();
        }
        // The cooldown starts last, so CanClick turns false only after the event and the save, and
        // then blocks further clicks for LinkGameConst.PROP_CD seconds.
        m_cd.Show();
    }

    void UpdateCount()
    {
        m_countTx.Text = ItemCount.ToString();
    }
}
