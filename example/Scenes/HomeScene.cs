// The "Home" scene: the level list with the hearts, the boss entrance, the lucky-draw button and its
// window, the award popup, the no-heart popup and the item popup. Popup contents sit under their
// popup frame, so a closed popup hides its buttons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class HomeScene
{
    public static void Build()
    {
        var levels = B.Add<UILevels>(B.Go("UILevels"));
        levels.m_levelPrefab = Templates.LevelItem();
        levels.m_levelParent = B.Go("Levels", levels.gameObject).transform;
        levels.m_greenEnergyTx = B.DText(levels.gameObject, "GreenEnergy", "0");
        levels.m_uiHeart = Heart(levels.gameObject);

        var entrance = B.Add<UIBossLevelEntrance>(B.Go("UIBossLevelEntrance"));
        entrance.m_BossSysBtn = B.DButton(entrance.gameObject, "BossButton");
        entrance.m_hadNewBosslevel = B.DImage(entrance.m_BossSysBtn.gameObject, "NewBadge");
        entrance.m_hadNewAnimation = B.DAnim(entrance.gameObject, "BadgeAnim", 1f, "Badge_Bounce");

        var lucky = B.Add<ShowLuckyDraw>(B.Go("ShowLuckyDraw"));
        lucky.m_ShowDrawBtn = B.DButton(lucky.gameObject, "DrawButton");
        lucky.m_redDot = B.DImage(lucky.m_ShowDrawBtn.gameObject, "RedDot");
        lucky.m_btnAnimation = B.DAnim(lucky.gameObject, "ButtonAnim", 1f, "Draw_Shake");

        DrawPrize();
        NoneHeart();

        var award = B.Add<AwardPopupWinning>(B.Go("AwardPopupWinning"));
        award.m_popup = B.Frame(award.gameObject, "Popup");
        award.m_imageIcon = B.DImage(award.m_popup.gameObject, "Icon");
        award.m_Count = B.DText(award.m_popup.gameObject, "Count", "");
        award.m_CloseBtn = B.DButton(award.m_popup.gameObject, "CloseButton");

        var item = B.Add<ItemPopup>(B.Go("ItemPopup"));
        item.m_popFrame = B.Frame(item.gameObject, "Popup");
        item.m_garbageName = B.DText(item.m_popFrame.gameObject, "Name", "");
        item.m_garbageDescription = B.DText(item.m_popFrame.gameObject, "Description", "");
        item.m_determineBtn = B.DButton(item.m_popFrame.gameObject, "OkButton");
    }

    /// <summary>The lucky-draw window: eight prize slots, the start button and the draws left; the
    /// running light starts at 0.3 s a step, speeds up by 0.05 s to 0.05 s, makes 2 turns, slows down
    /// in the last turn, and the prize shows 0.5 s after it stops.</summary>
    static void DrawPrize()
    {
        var draw = B.Add<UIDrawPrize>(B.Go("UIDrawPrize"));
        var frame = B.Frame(draw.gameObject, "Popup");
        B.Set(draw, "m_popFrame", frame);
        var slots = new List<UIRewardItem>();
        for (int i = 0; i < 8; i++)
        {
            var slot = B.Make<UIRewardItem>(frame.gameObject, "Slot" + (i + 1));
            slot.m_rewardIcon = B.DImage(slot.gameObject, "Icon");
            slot.m_rewardCount = B.Label(slot.gameObject, "Count", "");
            slot.m_highLight = B.DImage(slot.gameObject, "Light");
            slots.Add(slot);
        }
        B.Set(draw, "m_awardItems", slots);
        B.Set(draw, "m_startBtn", B.DButton(frame.gameObject, "StartButton"));
        B.Set(draw, "m_drawNumTx", B.DText(frame.gameObject, "DrawsLeft", ""));
        B.Set(draw, "m_firstLightTime", 0.3f);
        B.Set(draw, "m_detlaReduceTime", 0.05f);
        B.Set(draw, "m_detlaAddTime", 0.05f);
        B.Set(draw, "m_setTurnNum", 2);
        B.Set(draw, "m_delayTimeToShowReward", 0.5f);
        B.Set(draw, "m_minLightTime", 0.05f);
    }

    /// <summary>The no-heart popup (also in the battle scene).</summary>
    public static UINoneHeart NoneHeart()
    {
        var none = B.Add<UINoneHeart>(B.Go("UINoneHeart"));
        none.m_popFrame = B.Frame(none.gameObject, "Popup");
        B.Label(none.m_popFrame.gameObject, "Message", "No hearts left");
        none.m_watchBtn = B.DButton(none.m_popFrame.gameObject, "WatchAdButton");
        none.m_returnBtn = B.DButton(none.m_popFrame.gameObject, "ReturnButton");
        return none;
    }

    /// <summary>Hearts: the count, the time to the next heart, and the spend animation with its "- 1".</summary>
    public static UIHeart Heart(GameObject parent)
    {
        var heart = B.Make<UIHeart>(parent, "Hearts");
        var go = heart.gameObject;
        var count = B.Go("Count", go);
        var recover = B.Go("NextHeart", go);
        B.Set(heart, "m_heartTx", count);
        B.Set(heart, "m_recoverTimeTx", recover);
        B.Set(heart, "m_heartData", B.DText(count, "Value", ""));
        B.Set(heart, "m_recoverTimeData", B.DText(recover, "Value", ""));
        var spend = B.DAnim(go, "SpendAnim", 0.8f, "Heart_Spend");
        B.Set(heart, "m_loseHeartAni", spend);
        B.Set(heart, "m_minusHeartTx", B.DText(spend.gameObject, "Minus", ""));
        return heart;
    }
}
