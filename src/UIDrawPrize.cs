/*
 * Runs a lucky-draw dialog in which a highlight steps round a ring of reward slots and stops on
 * the prize. A click, if a draw remains, shows an ad; a successful ad picks and grants the reward,
 * then sets how many steps the light must take. Update moves the light one slot each time the
 * current light time has passed. The light speeds up during the full laps and slows on the last
 * one, and after the final step and a delay CompleteDraw raises an event carrying the reward.
 * Reset, run on show, on hide and before each draw, restarts from the slot last won.
 */
using System;
using System.Collections.Generic;
using DataMgr;
using Daldanex.Game.Audio;
using DaldanexUI;
using GameSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class UIDrawPrize : UIBase
{
    [SerializeField] private List<UIRewardItem> m_awardItems = new List<UIRewardItem>();
    [SerializeField] private DaldanexPopupFrame m_popFrame;
    [SerializeField] private DaldanexButton m_startBtn;
    [SerializeField] private DaldanexText m_drawNumTx;

    [Tooltip("开始抽奖后第一次亮灯的时间")]
    [SerializeField]
    private float m_firstLightTime;

    [Tooltip("亮灯时间减少速率")]
    [SerializeField]
    private float m_detlaReduceTime;

    [Tooltip("亮灯时间增加速率")]
    [SerializeField]
    private float m_detlaAddTime;

    [Tooltip("总共需要转的圈数")]
    [SerializeField]
    private int         m_setTurnNum;

    [Tooltip("延迟多少秒弹出奖励窗口")]
    [SerializeField]
    private float       m_delayTimeToShowReward;

    [Tooltip("最短亮灯时间")]
    [SerializeField]
    private float       m_minLightTime;

    /// <summary>
    /// Time the current slot must stay lit before the light moves on; zero marks that no step has
    /// been timed since Reset.
    /// </summary>
    private float    m_needLightTime;

    private int m_lastAwardIndex = -1;
    private int m_getAwardIndex  = -1;
    /// <summary>
    /// Slot now lit; Reset sets it to the slot last won, so each draw starts there.
    /// </summary>
    private int m_selectIndex    = -1;

    /// <summary>
    /// Steps still to take before the light stops.
    /// </summary>
    private int   m_totalLightCount;
    private float    m_lightingTime;
    private float    m_waitShowRewardTime;

    private bool m_isDrawing;

    private int m_remainDrawNum;

    private List<LUCKY_DRAW_DATA> m_rewardsList;
    private LUCKY_DRAW_DATA m_rewardData;

    protected override SysEventData[] GetUIEventMap()
    {
        return new[]
        {
            new SysEventData(EventTypeConst.opendialog_drawprize, Show),
        };
    }

    protected override void OnAwaked()
    {

        m_rewardsList = new List<LUCKY_DRAW_DATA>();
        foreach (LUCKY_DRAW_DATA lucky_draw_data in DICT_LUCKY_DRAW.Para.Values)
        {
            m_rewardsList.Add(lucky_draw_data);
        }

        // Drops rewards past the number of slots, so every remaining reward has a slot; spare
        // slots keep whatever they showed.
        while (m_awardItems.Count < m_rewardsList.Count)
        {
            m_rewardsList.RemoveAt(m_awardItems.Count);
        }

        FillDatas(m_rewardsList);
    }

    protected override void OnStarted()
    {
        // Hide runs only after the popup's hide animation ends.
        m_popFrame.OnHideAnimCompleted = delegate {
            Hide();
        };
        m_startBtn.m_button.onClick.AddListener(OnClick_BeginToDraw);
    }

    private void Update()
    {
        // Steps the light while the count remains; once it is zero, the light waits out its last
        // light time and then the reward delay before finishing.
        if (m_isDrawing)
        {
            if (m_totalLightCount > 0)
            {
                if (m_lightingTime > m_needLightTime)
                {
                    HideAward(m_selectIndex);
                    m_selectIndex = GetNextIndex();
                    ShowAward(m_selectIndex);
                    m_totalLightCount--;
                    SetLightTime();
                }
                else
                {
                    m_lightingTime += Time.deltaTime;
                }
            }
            else
            {
                if (m_lightingTime > m_needLightTime)
                {
                    if (m_waitShowRewardTime <= 0)
                    {
                        CompleteDraw();
                    }
                    else
                    {
                        m_waitShowRewardTime -= Time.deltaTime;
                    }
                }
                else
                {
                    m_lightingTime += Time.deltaTime;
                }
            }
        }
    }

    protected override void OnShowed(IEvent evt)
    {
        Reset();
        m_popFrame.Show();
        Singleton<GamePlayer>.Instance.Obj.LuckyDraw.CheckCanDraw();
        m_remainDrawNum = Singleton<GamePlayer>.Instance.Obj.LuckyDraw.LuckyDrawCount;
        SetRemainDrawNumberText();
    }

    protected override void OnHided(IEvent evt)
    {
        Reset();
    }

    public void FillDatas(List<LUCKY_DRAW_DATA> rewardDatas)
    {
        for (int index = 0; index < rewardDatas.Count; index++)
        {
            m_awardItems[index].SetRewardItem(rewardDatas[index]);
        }
    }

    public void OnClick_BeginToDraw()
    {
        // Clicks during a draw are ignored, and the ad plays only when the draw check passes.
        if (!m_isDrawing)
        {
            if (Singleton<GamePlayer>.Instance.Obj.LuckyDraw.CheckCanDraw())
            {
                UnitySingleton<Advertising>.Instance.ShowAD(AdScene.begin_draw, OnLuckyDrawAdFinished, "抽奖");
            }
            else
            {
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EventID_UI.UI_PushMessage, "抽奖次数已经用完"));
            }
        }
    }

    private void OnLuckyDrawAdFinished(bool adResult)
    {
        // Nothing is granted or counted when the ad fails.
        if (adResult)
        {
            m_remainDrawNum--;
            SetRemainDrawNumberText();

            // Reset runs before the new prize index is set, so the light starts from the slot of
            // the previous prize.
            Reset();
            GetLuckyDrawReward();
            m_getAwardIndex                                     = m_rewardsList.IndexOf(m_rewardData);
            // Full laps plus the forward distance to the prize; for example 3 laps of 8 slots from
            // slot 5 to slot 2 gives 24 + 5 = 29 steps, and (5 + 29) % 8 = 2.
            m_totalLightCount = m_setTurnNum * m_awardItems.Count + GetOffsetByLastItem(m_selectIndex, m_getAwardIndex);
            SetLightTime();
            ShowAward(m_selectIndex);
            m_isDrawing = true;
        }
    }

    private void GetLuckyDrawReward()
    {
        Singleton<GamePlayer>.Instance.Obj.LuckyDraw.UpdateLuckyDraw();
        m_rewardData = Singleton<Formula>.Instance.GetLuckyDrawReward(m_rewardsList);
        // One item id is added to the heart counter; any other reward goes through the item store.
        if (m_rewardData.ITEM == 1100002)
        {
            Singleton<GamePlayer>.Instance.Obj.Heart.AddHeart(m_rewardData.COUNT);
        }
        else
        {
            Singleton<GamePlayer>.Instance.Obj.UpdateItem(m_rewardData.ITEM, m_rewardData.COUNT);
        }

        // The reward is saved and reported at once, before the animation shows it.
        Singleton<GameSaver>.Instance.Save();
        UnitySingleton<GameDataManager>.Instance.LuckyDraw(m_rewardData.ITEM.ToString(), m_rewardData.COUNT);
    }

    private void Reset()
    {
        for (int index = 0; index < m_awardItems.Count; index++)
        {
            if (m_getAwardIndex == index)
            {
                m_awardItems[index].ShowHighLight();
            }
            else
            {
                m_awardItems[index].HideHighLight();
            }
        }

        m_isDrawing                             = false;
        m_waitShowRewardTime                    = m_delayTimeToShowReward;
        // Before any draw the index is -1, so the first draw starts from slot 0.
        m_getAwardIndex                         = Math.Max(0, m_getAwardIndex);
        m_lastAwardIndex                        = m_getAwardIndex;
        m_selectIndex                           = m_lastAwardIndex;
        m_totalLightCount              = 0;
        m_needLightTime                     = 0f;
        m_lightingTime                         = 0f;
    }

    private void SetRemainDrawNumberText()
    {
        m_drawNumTx.Text = string.Format("剩余{0}次", m_remainDrawNum);
    }

    private int GetNextIndex()
    {
        // Wraps round by the slot count, the same count the steps to the prize are worked out with.
        return (m_selectIndex + 1) % m_awardItems.Count;
    }

    private void ShowAward(int index)
    {
        // Clamped so an out-of-range index still lights an end slot.
        index = Mathf.Clamp(index, 0, m_awardItems.Count - 1);
        m_awardItems[index].ShowHighLight();
    }

    private void HideAward(int index)
    {
        // Out-of-range indexes such as -1 are skipped.
        if (index >= 0 && index < m_awardItems.Count)
        {
            m_awardItems[index].HideHighLight();
        }
    }

    private void SetLightTime()
    {
        // After Reset the first step uses the starting time. Later steps shorten by the reduce
        // rate, down to the minimum, while a full lap or more remains, then lengthen by the add
        // rate, up to the starting time, in the last lap. With a 0.5 start, 0.1 reduce rate and
        // 0.1 minimum the times go 0.5, 0.4, 0.3, 0.2, 0.1, 0.1 and so on.
        if (m_needLightTime == 0)
        {
            m_needLightTime = m_firstLightTime;
        }
        else if (m_totalLightCount < m_awardItems.Count)
        {
            m_needLightTime += m_detlaAddTime;
            m_needLightTime =  Mathf.Min(m_needLightTime, m_firstLightTime);
        }
        else
        {
            m_needLightTime -= m_detlaReduceTime;
            m_needLightTime =  Mathf.Max(m_needLightTime, m_minLightTime);
        }

        // Restarts the timer for the newly lit slot.
        m_lightingTime = 0f;
    }

    private void CompleteDraw()
    {
        m_isDrawing = false;
        ShowAward(m_selectIndex);
        GameSystem.EventMgr.TriggerEvent(new GameEvent(46 , m_rewardData));
    }

    private int GetOffsetByLastItem(int lastIndex, int targetIndex)
    {
        lastIndex = Math.Max(0, lastIndex);
        int offset = 0;
        // Counts forward, wrapping past the end; equal indexes give zero, so the draw takes only
        // whole laps.
        if (lastIndex > targetIndex)
        {
            offset = m_awardItems.Count - (lastIndex - targetIndex);
        }
        else
        {
            offset = targetIndex - lastIndex;
        }

        return offset;
    }
}
