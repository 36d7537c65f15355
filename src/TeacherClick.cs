/*
 * Requires each given button to be clicked once: each gets a listener that removes itself on its
 * first click, and when none remain NEXT_NEWBIE_GUIDE is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
/// <summary>
/// 消除点击教学功能类
/// </summary>
public class TeacherClick
{
    public System.Action m_onTeacherClickFinished;    //处理结束
    Dictionary<DaldanexButton, UnityAction> m_needClick = new Dictionary<DaldanexButton, UnityAction>();

    /// <summary>
    /// 按钮点击
    /// </summary>
    void OnClick(DaldanexButton button)
    {
        if (m_needClick.ContainsKey(button))
        {
            button.m_button.onClick.RemoveListener(m_needClick[button]);
            m_needClick.Remove(button);
        }

        if (m_needClick.Count == 0)
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(GEventType.NEXT_NEWBIE_GUIDE));
        }
    }

    public void SetTargetButtons(List<DaldanexButton> targetButtons)
    {
        foreach (var button in targetButtons)
        {
            // The lambda is stored so the same delegate can be removed later; Add throws if a
            // button is passed twice.
            m_needClick.Add(button, () => OnClick(button));
            button.m_button.onClick.AddListener(m_needClick[button]);
        }
    }
}
