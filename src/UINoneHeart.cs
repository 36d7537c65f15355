/*
 * Shown when the ShowNoneHeart event fires, this popup offers a full-heart ad or a way back. The
 * ad callback tops hearts up to ObjHeart.MAX, saves the player and raises FillHeart.
 */
using Daldanex.ClientMgr;
using Daldanex.Framework;
using Daldanex.UI;
using Daldanex.Utils;
using UnityEngine;

public class UINoneHeart : UIBase
{
    //button
    public DaldanexButton m_watchBtn;//播放广告
    public DaldanexPopupFrame m_popFrame;
    public DaldanexButton m_returnBtn;//返回首页

    protected override SysEventData[] GetUIEventMap()
    {
        return new SysEventData[]
       {
            new SysEventData((int)GameEventType.ShowNoneHeart, Show)
       };
    }
    protected override void OnAwaked()
    {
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
        m_popFrame.Show();
    }

    protected override void OnHided(IEvent evt)
    {
    }

    //ui events
    private void UIEvents()
    {
        m_watchBtn.m_button.onClick.AddListener(OnClicked_WatchAds);
        m_returnBtn.m_button.onClick.AddListener(OnClicked_Return);
    }

    void OnClicked_Return()
    {
        this.Hide();
    }

    void OnClicked_WatchAds()
    {
        // The panel hides right after it requests the ad and does not wait for it; OnFillHearts
        // runs later as the ad callback.
        UnitySingleton<Advertising>.Instance.ShowAD(AdScene.FullHeart, OnFillHearts, "点击充满爱心的广告");
        this.Hide();
    }

    void OnFillHearts(bool watched)
    {
        // Adds only the missing amount, e.g. MAX 5 with 2 hearts adds 3. The save comes next so
        // the refill is stored before FillHeart listeners react.
        int addNum = ObjHeart.MAX - Singleton<GamePlayer>.Instance.Obj.Heart.GetHearts();
        Singleton<GamePlayer>.Instance.Obj.Heart.AddHeart(addNum, false);
        Singleton<GameSaver>.Instance.Save();
        GameSystem.EventMgr.TriggerEvent(new GameEvent(GameEventType.FillHeart));
    }
}
