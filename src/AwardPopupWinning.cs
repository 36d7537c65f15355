/*
 * Shows a reward popup when event 46 fires. The event's first parameter is read as a
 * LUCKY_DRAW_DATA, its ITEM is looked up in DICT_ITEMS for the icon's atlas and sprite, and its
 * COUNT is shown as text. The listener is added in Awake and detached in OnDestroy, and the close
 * button only hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardPopupWinning : MonoBehaviour
{
    private UIRewardItem m_winAward;

    public DaldanexPopupFrame m_popup;
    public DaldanexImage m_imageIcon;
    public DaldanexText m_Count;
    public DaldanexButton m_CloseBtn;
    void Awake()
    {
        GameSystem.EventMgr.AddListener(46, OnShowReward);
    }

    // Use this for initialization
    void Start()
    {
        m_CloseBtn.m_button.onClick.AddListener(Close);
    }

    void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(46, OnShowReward);
    }

    private bool OnShowReward(IEvent evt)
    {
        ShowAward((LUCKY_DRAW_DATA)evt.GetParam1());
        return false;
    }

    private void ShowAward(LUCKY_DRAW_DATA award)
    {
        m_popup.Show();
        ITEMS_DATA itemData = null;
        DICT_ITEMS.Para.TryGetValue(award.ITEM, out itemData);
        m_imageIcon.CreateSprite(itemData.ATLAS, itemData.ICON);
        m_Count.Text = award.COUNT.ToString();
    }

    private void Close()
    {
        m_popup.Hide();
    }
}
