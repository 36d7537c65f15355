/*
 * Runs the conveyor belt of moving bins used by some levels. While the belt is shown and the
 * battle is running, Update spawns a bin every m_creatMoveTrashTime seconds, gives the front bin a
 * type, and keeps the belts' speed matched to the bin travel time. A bin picks a random type from
 * the garbage still on the map when it reaches the midpoint. At the end of the belt it is
 * destroyed and two random map cells get masks. GarbageMoveToMoveTrash sends a matched pair of
 * cells to a known bin of their type. The next garbage-destroy event then removes that bin, along
 * with any known bins whose type has left the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daldanex.Client;

public class UITrashMoveManager : MonoBehaviour
{
    public GameObject m_trashMoveObj;
    System.Random m_rd = new System.Random();
    public ConveyorBelt[] m_conveyorBelts;
    public UIMapGrid m_mapGrid;
    public Transform m_beginPos;
    public Transform m_midPos;
    public Transform m_endPos;
    /// <summary>
    /// Seconds between spawns; each spawn resets m_nextTrashCreateTime to this value.
    /// </summary>
    public float m_creatMoveTrashTime=3f;
    public UITrash m_trashPrefab;
    /// <summary>
    /// Set by ShowMoveTrash; m_isMoving is set by start, pause, time-up, win and lose events, and
    /// both must be true for Update to do anything.
    /// </summary>
    public bool m_isMoveTrash;
    public Map m_map;

    /// <summary>
    /// Seconds a bin takes to travel from m_beginPos to m_endPos, set by SetMoveTime.
    /// </summary>
    private float m_moveTime;
    [SerializeField]
    private AnimationCurve m_moveToEndPos;
    /// <summary>
    /// Starts at 0, so the first active frame spawns a bin immediately. Reset doesn't restore it.
    /// </summary>
    private float m_nextTrashCreateTime;
    private UITrash m_trash;
    private List<UITrash> m_moveTrashs = new List<UITrash>();
    private bool m_isMoving;
    /// <summary>
    /// Lets only the first garbage-destroy event after a successful GarbageMoveToMoveTrash remove a
    /// bin.
    /// </summary>
    private bool m_isDestroyHandled;
    void Start()
    {
        
    }

    private void Awake()
    {
        AddEventsListener();
    }
    private void OnDestroy()
    {
        DetachEventListener();
    }
    public float GetSpeed()
    {
        if(m_moveTime != 0)
        {
            // Horizontal world units per second. For example, begin x -5, end x 5 and a move time
            // of 10 give 1 unit per second. A zero move time gives 0 and avoids a division by
            // zero.
            return (m_endPos.position.x - m_beginPos.position.x) / m_moveTime;
        }
        return 0;
    }

    private void AddEventsListener()
    {
        GameSystem.EventMgr.AddListener((int)EEventType.game_win, OnEventWin);
        GameSystem.EventMgr.AddListener((int)EEventType.game_lose, OnEventLose);
        GameSystem.EventMgr.AddListener((int)EEventType.battle_pause, OnEventPause);
        GameSystem.EventMgr.AddListener((int)EEventType.battle_start, OnEventStart);
        GameSystem.EventMgr.AddListener((int)EEventType.time_up, OnEventTimesUp);
        GameSystem.EventMgr.AddListener((int)EEventType.game_garbage_destory, OnEventGarbageDestroyed);
        GameSystem.EventMgr.AddListener((int)EEventType.battle_show, OnEventShow);
        GameSystem.EventMgr.AddListener((int)EEventType.game_garbage_overtime, OnEventTrashMoveToEnd);
        GameSystem.EventMgr.AddListener((int)EEventType.game_garbage_halftime, OnEventTrashMoveToMid);
    }
    private bool OnEventTrashMoveToMid(IEvent evt)
    {
        // Halftime and overtime events carry the UITrash itself as the first parameter and reach
        // the same handlers as the bin's direct callbacks.
        UITrash trash = (UITrash)evt.GetParam1();
        OnTrashMoveToMid(trash);
        return false;
    }
    private bool OnEventTrashMoveToEnd(IEvent evt)
    {
        UITrash trash = (UITrash)evt.GetParam1();
        OnTrashMoveToEnd(trash);
        return false;
    }
    private bool OnEventShow(IEvent evt)
    {
        return false;
    }
    private void DetachEventListener()
    {
        GameSystem.EventMgr.DetachListener((int)EEventType.game_win, OnEventWin);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_lose, OnEventLose);
        GameSystem.EventMgr.DetachListener((int)EEventType.battle_pause, OnEventPause);
        GameSystem.EventMgr.DetachListener((int)EEventType.battle_start, OnEventStart);
        GameSystem.EventMgr.DetachListener((int)EEventType.time_up, OnEventTimesUp);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_garbage_destory, OnEventGarbageDestroyed);
        GameSystem.EventMgr.DetachListener((int)EEventType.battle_show, OnEventShow);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_garbage_overtime, OnEventTrashMoveToEnd);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_garbage_halftime, OnEventTrashMoveToMid);
    }
    private bool OnEventTimesUp(IEvent evt)
    {
        
        m_isMoving = false;
        PauseTrashMove();
        return false;
    }

    private bool OnEventGarbageDestroyed(IEvent evt)
    {
        if (!m_isDestroyHandled)
        {
            m_isDestroyHandled = true;
            GarbageType garbageType = (GarbageType)evt.GetParam1();
            RemoveFirstTrash(garbageType);
        }
        return false;
    }
    private bool OnEventStart(IEvent evt)
    {
        m_isMoving = true;
        ContinueTrashMove();
        return false;
    }
    private bool OnEventPause(IEvent evt)
    {
        m_isMoving = false;
        PauseTrashMove();
        return false;
    }
    private bool OnEventLose(IEvent evt)
    {
        Reset();
        m_trashMoveObj.SetActive(false);
        m_isMoving = false;
        return false;
    }
    private bool OnEventWin(IEvent evt)
    {
        Reset();
        m_trashMoveObj.SetActive(false);
        m_isMoving = false;
        return false;
    }

    private void Reset()
    {
        // Walks backwards while destroying, then clears the list, so it leaves no stale
        // references.
        if (m_moveTrashs.Count != 0)
        {
            for (int i = m_moveTrashs.Count -1; i >=0 ; i--)
            {
                Destroy(m_moveTrashs[i].gameObject);
            }
        }
        m_moveTrashs.Clear();
    }

    void Update()
    {
        if (m_isMoveTrash && m_isMoving)
        {
            if (m_nextTrashCreateTime <= 0)
            {
                m_nextTrashCreateTime = m_creatMoveTrashTime;
                CreateTrash();
            }
            else
            {
                m_nextTrashCreateTime -= Time.deltaTime;
            }

            // Only the front bin gets an early type. Later bins get theirs when they reach the
            // midpoint.
            if (m_moveTrashs.Count != 0 && !m_moveTrashs[0].m_isKnow)
            {
                SetTrashType(m_moveTrashs[0]);
                m_moveTrashs[0].HideQuestionImage();
            }
            foreach (var item in m_conveyorBelts)
            {
                item.SetSpeed(GetSpeed());
            }
        }
    }
    private void TrashMove(List<UITrash> moveTrashs)
    {
        for (int i = 0; i < moveTrashs.Count; i++)
        { 
        }
    }
    private void OnTrashMoveToMid(UITrash trash)
    {
        SetTrashType(trash);
    }
    private void OnTrashMoveToEnd(UITrash trash)
    {
        // A bin that reaches the end unmatched adds two masks to the map.
        m_moveTrashs.Remove(trash);
        Destroy(trash.gameObject);
        CreateMask();
        CreateMask();
    }
    private void CheckTrashIsfirst(UITrash moveTrash,List<UITrash> moveTrashs)
    {
        int index = moveTrashs.IndexOf(moveTrash);
    }
    private void CreateTrash()
    {
        // Parented under the start point and placed at its position. Both movement callbacks are
        // wired before TrashMove starts.
        m_trash = Instantiate(m_trashPrefab, m_beginPos);
        m_trash.transform.position = m_beginPos.position;
        m_trash.Hidelighting();
        m_moveTrashs.Add(m_trash);
        m_trash.SetMoveMidPos(m_midPos.position.x);
        m_trash.m_onMoveToMid = OnTrashMoveToMid;
        m_trash.m_onMoveToEnd = OnTrashMoveToEnd;
        m_trash.TrashMove(m_endPos, m_moveTime, m_moveToEndPos);
    }
    private void CreateMask()
    {
        // Each call picks one random existing cell whose m_isShowMask is false. It does nothing if
        // there are no cells or all of them are masked.
        if (m_map.ExistCells.Count != 0)
        {
            List<Cell> canCreateMaskCells = new List<Cell>();
            for (int i = 0; i < m_map.ExistCells.Count; i++)
            {
                if (!m_map.ExistCells[i].m_isShowMask)
                {
                    canCreateMaskCells.Add(m_map.ExistCells[i]);
                }
            }
            if (canCreateMaskCells.Count != 0)
            {
                int index = m_rd.Next(0, canCreateMaskCells.Count);
                m_mapGrid.FindCellInAllCells(canCreateMaskCells[index].m_cellData.Row, canCreateMaskCells[index].m_cellData.Col).CreateMask();
            }
        }
    }
    private void RemoveFirstTrash(GarbageType garbageType)
    {
        if(m_moveTrashs.Count!=0)
        { 
            for (int i = 0; i < m_moveTrashs.Count; i++)
            {
                // Only known bins are candidates, and only the first matching one is removed.
                // CheckIsNoTypeForTrash then drops known bins whose type has left the map.
                if (m_moveTrashs[i].m_isKnow)
                {
                    if (garbageType == m_moveTrashs[i].GarbageType)
                    {
                        Destroy(m_moveTrashs[i].gameObject);
                        m_moveTrashs.Remove(m_moveTrashs[i]);
                        CheckIsNoTypeForTrash();
                        return;
                    }
                }
            }
        }
    }
    public void HideAllMask()
    {
        for (int i = 0; i < m_map.ExistCells.Count; i++)
        {
            m_mapGrid.FindCellInAllCells(m_map.ExistCells[i].m_cellData.Row, m_map.ExistCells[i].m_cellData.Col).HideMask();
        }
    }
    public bool CheckTrashTypeIsExist(GarbageType garbageType)
    {
        for (int i = 0; i < m_moveTrashs.Count; i++)
        {
            if (m_moveTrashs[i].m_isKnow && m_moveTrashs[i].GarbageType == garbageType)
            {
                return true;
            }
        }
        return false;
    }
    public bool GarbageMoveToMoveTrash(UICell firstCell, UICell secondCell)
    {
        RectTransform garbageBin = null;
        if (m_moveTrashs.Count != 0) {
            // Only the first cell's type is used to find a bin, so both cells are expected to
            // share it.
            GarbageType garbageType = (GarbageType)firstCell.CELL.GarbageData.TYPE;
            for (int j = 0; j < m_moveTrashs.Count; j++)
            {
                if (m_moveTrashs[j].m_isKnow)
                {
                    garbageBin = JudgeWhichMoveTrash(m_moveTrashs[j], garbageType);
                    if (garbageBin != null)
                    {
                        firstCell.MoveToGarbagebin(garbageBin, m_mapGrid.m_cellGrid.transform.parent);
                        secondCell.MoveToGarbagebin(garbageBin, m_mapGrid.m_cellGrid.transform.parent);
                        // Re-arms the destroy handler, so the next garbage-destroy event removes
                        // one matching bin.
                        m_isDestroyHandled = false;
                        return true;
                    }
                }

            }
        }
        // False when no known bin has the type or there are no moving bins.
        return false;
    }
    public void SetMap(Map map)
    {
        m_map = map;
        // Changing maps discards every moving bin.
        Reset();
    }

    private RectTransform JudgeWhichMoveTrash(UITrash uiTrash, GarbageType garbageType)
    {
        if (uiTrash.GarbageType == garbageType)
            return uiTrash.m_flyIconTarget;
        return null;
    }
    private void SetTrashType(UITrash uiTrash)
    {
        int index = 0;
        bool isExistType = false;
        List<GarbageType> garbageTypes = new List<GarbageType>();
        // Each cell adds its own type, so types with more cells are more likely. Three cells of A
        // and one of B give A a 3 in 4 chance.
        for (int i = 0; i < m_map.ExistCells.Count; i++)
        {
            garbageTypes.Add((GarbageType)m_map.ExistCells[i].GarbageData.TYPE);
        }
        if (garbageTypes.Count != 0)
        {
            index = m_rd.Next(0, garbageTypes.Count);
            isExistType = true;
        }
        // A bin that already has a type keeps it, and an empty map leaves the bin without a type.
        if (isExistType && !uiTrash.m_isKnow)
        {
            uiTrash.SetTrashType(garbageTypes[index]);
        }
    }

    private void CheckIsNoTypeForTrash()
    {
        for (int i = 0; i < m_moveTrashs.Count; i++)
        {
            if (m_moveTrashs[i].m_isKnow)
            {
                bool isExistType = false;
                for (int j = 0; j < m_map.ExistCells.Count; j++)
                {
                    if ((int)m_moveTrashs[i].GarbageType == m_map.ExistCells[j].GarbageData.TYPE)
                    {
                        isExistType = true;
                        break;
                    }
                }
                if (!isExistType)
                {
                    Destroy(m_moveTrashs[i].gameObject);
                    m_moveTrashs.Remove(m_moveTrashs[i]);
                    // Steps back after removing so the element that moved into slot i is still
                    // checked.
                    i--;
                }
            }
        }
    }
    public void SetMoveTime(float trashMoveTime)
    {
        m_moveTime = trashMoveTime;
    }

    private void PauseTrashMove()
    {
        if (m_moveTrashs.Count != 0)
        {
            for (int i = 0; i < m_moveTrashs.Count; i++)
            {
                m_moveTrashs[i].TrashMovePause();
            }
        }
        foreach (var item in m_conveyorBelts)
        {
            item.Stop();
        }
    }
    private void ContinueTrashMove()
    {
        if (m_moveTrashs.Count != 0)
        {
            for (int i = 0; i < m_moveTrashs.Count; i++)
            {
                m_moveTrashs[i].TrashMoveResume();
            }
        }
        foreach (var item in m_conveyorBelts)
        {
            item.Play();
        }
    }

    public void ShowMoveTrash(bool isShowMoveTrash)
    {
        // Turning the belt off hides its belts but doesn't clear bins already moving.
        m_isMoveTrash = isShowMoveTrash;
        m_trashMoveObj.SetActive(m_isMoveTrash);
        foreach (var item in m_conveyorBelts)
        {
            if (m_isMoveTrash)
            {
                item.Play();
            }
            else
            {
                item.Hide();
            }
        }
    }
}
