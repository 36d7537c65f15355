/*
 * Shows one reward slot of the draw dialog: its count, an icon looked up from the item table, and
 * a highlight the dialog turns on and off as the light passes.
 */
using DataMgr;
using DaldanexUI;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem : MonoBehaviour
{
    public Text        m_rewardCount;
    public DaldanexImage  m_highLight;
    public DaldanexImage  m_rewardIcon;

    public LUCKY_DRAW_DATA Data { get; private set; }

    private void Awake()
    {
        // Slots start unlit.
        HideHighLight();
    }

    public void SetRewardItem(LUCKY_DRAW_DATA lucky_draw_data)
    {
        Data = lucky_draw_data;
        m_rewardCount.text = lucky_draw_data.COUNT.ToString();
        ITEMS_DATA item_data = null;
        // Items missing from the table leave the icon as it was.
        if (DICT_ITEMS.Para.TryGetValue(lucky_draw_data.ITEM, out item_data))
        {
            m_rewardIcon.CreateSprite(item_data.ATLAS, item_data.ICON);
        }
    }

    public void ShowHighLight()
    {
        m_highLight.gameObject.SetActive(true);
    }

    public void HideHighLight()
    {
        m_highLight.gameObject.SetActive(false);
    }
}
