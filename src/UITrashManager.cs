/*
 * Manages the fixed set of sorting bins during a battle. It shows the bins used by the current
 * level, plays their fly-icon and win animations on game events, and lights one bin at random on
 * lighting_trash events. Lighting happens only when the level enables ink through SetShowInk. The
 * lit bin is chosen among the garbage types whose remaining count, supplied by
 * UpdateRemainGarbageTypes and reduced by CheckTypeMatched, is above zero. When the lit bin's fly
 * icon finishes, a pair-destroy event is raised and the lighting state is cleared. Pause and
 * time-up events pause the lit bin, and battle start resumes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daldanex.Client;

public class UITrashManager : MonoBehaviour
{
    System.Random m_rd = new System.Random();
    /// <summary>
    /// Told which garbage type was lit, so the receiver can act on that type.
    /// </summary>
    public Action<GarbageType> m_onLightingNeedRemoveGarbageType;
    public GameObject m_trashGrid;

    [SerializeField]
    private List<UITrash> m_trashList;
    [SerializeField]
    private AudioClip m_trashShakeAudio;
    [SerializeField]
    private AudioClip m_lightTrashFinishAudio;

    private bool m_levelInk;
    /// <summary>
    /// Remaining count per garbage type. UpdateRemainGarbageTypes replaces it with the caller's
    /// dictionary reference, so changes made by either side are seen by both.
    /// </summary>
    private Dictionary<GarbageType, int> m_remainGarbageType = new Dictionary<GarbageType, int>();
    /// <summary>
    /// The bin currently lit, or null; a new game and a finished fly icon clear it.
    /// </summary>
    private UITrash m_lightingTrash;
    private void Awake()
    {
        GameSystem.EventMgr.AddListener((int)EEventType.game_new, OnEventCreateNewGame);
        GameSystem.EventMgr.AddListener((int)EEventType.battle_start, OnEventBattleStart);
        GameSystem.EventMgr.AddListener((int)EEventType.battle_pause, OnEventBattlePause);
        GameSystem.EventMgr.AddListener((int)EEventType.game_win, OnEventGameWin);
        GameSystem.EventMgr.AddListener((int)EEventType.game_lose, OnEventGameOver);
        GameSystem.EventMgr.AddListener((int)EEventType.game_over, OnEventGameOver);
        GameSystem.EventMgr.AddListener((int)EEventType.game_garbage_destory, OnEventPlayTrashAnimation);
        // time_up reuses the pause handler, so the lit bin also pauses when time runs out.
        GameSystem.EventMgr.AddListener((int)EEventType.time_up, OnEventBattlePause);
        GameSystem.EventMgr.AddListener((int)EEventType.lighting_trash, OnEventLightingTrash);

    }
    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener((int)EEventType.game_new, OnEventCreateNewGame);
        GameSystem.EventMgr.DetachListener((int)EEventType.battle_start, OnEventBattleStart);
        GameSystem.EventMgr.DetachListener((int)EEventType.battle_pause, OnEventBattlePause);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_win, OnEventGameWin);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_lose, OnEventGameOver);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_over, OnEventGameOver);
        GameSystem.EventMgr.DetachListener((int)EEventType.game_garbage_destory, OnEventPlayTrashAnimation);
        GameSystem.EventMgr.DetachListener((int)EEventType.time_up, OnEventBattlePause);
        GameSystem.EventMgr.DetachListener((int)EEventType.lighting_trash, OnEventLightingTrash);
    }
    private bool OnEventLightingTrash(IEvent evt)
    {
        // Without ink, the event is ignored completely, including the shake sound.
        if (m_levelInk)
        {
            UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_trashShakeAudio.name);
            LightingTrashInRandom();
        }
        return false;
    }
    private bool OnEventCreateNewGame(IEvent evt)
    {
        foreach (var item in m_trashList)
        {
            // Stops win and lighting effects on every bin so nothing carries over into the new
            // game.
            item.StopWin();
            item.StopLighting();
        }
        HideQuestionMask();
        m_lightingTrash = null;
        return false;
    }
    private bool OnEventPlayTrashAnimation(IEvent evt)
    {
        // The first event parameter carries the destroyed garbage type. Every bin of that type
        // plays its fly icon.
        GarbageType garbageType = (GarbageType)evt.GetParam1();
        for (int j = 0; j < m_trashList.Count; j++)
        {
            if (m_trashList[j].GarbageType == garbageType)
            {
                m_trashList[j].PlayFlyIcon();
            }
        }
        return false;
    }
    private bool OnEventBattleStart(IEvent evt)
    {
        if (m_lightingTrash != null)
        {
            m_lightingTrash.ResumeLighting();
        }
        return false;
    }
    private bool OnEventBattlePause(IEvent evt)
    {
        if (m_lightingTrash != null)
        {
            m_lightingTrash.PauseLighting();
        }
        return false;
    }
    private bool OnEventGameWin(IEvent evt)
    {
        for (int i = 0; i < m_trashList.Count; i++)
        {
            m_trashList[i].PlayWin();
        }
        return false;
    }
    private bool OnEventGameOver(IEvent evt)
    {
        return false;
    }
    private void LightingTrashInRandom()
    {
        List<GarbageType> garbageTypes = new List<GarbageType>();
        // Only types with a count above zero can be lit, so finished types are never chosen.
        foreach (var item in m_remainGarbageType)
        {
            if (item.Value > 0)
            {
                garbageTypes.Add(item.Key);
            }
        }
        if( garbageTypes.Count > 0)
        {
            // Random.Next has an exclusive upper bound, so the index always falls inside the list.
            int ranIndex = m_rd.Next(0, garbageTypes.Count);
            GarbageType resultType = garbageTypes[ranIndex];
            foreach (var trash in m_trashList)
            {
                if (trash.GarbageType == resultType)
                {
                    m_lightingTrash = trash;
                    // The callback is assigned rather than added, so it replaces any earlier
                    // handler on that bin.
                    m_lightingTrash.m_onFlyIconFinished = OnLightingTrashFlyIconFinished;
                    m_lightingTrash.PlayLighting();
                    if (m_onLightingNeedRemoveGarbageType != null)
                    {
                        m_onLightingNeedRemoveGarbageType(resultType);
                    }
                    break;
                }
            }
        }
    }


    private void OnLightingTrashFlyIconFinished(GarbageType garbageType)
    {
        // Fly icons from other bins, or arriving after lighting was cleared, are ignored, so only
        // one pair destroy is raised per lighting.
        if (m_lightingTrash != null && m_lightingTrash.GarbageType == garbageType)
        {
            UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_lightTrashFinishAudio.name);
            GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.game_garbage_pairdestory));
            m_lightingTrash = null;
        }
    }
    public void CheckTypeMatched(GarbageType garbageType)
    {
        // Subtracts 2 because a match removes a pair. The type must already be a key, or the
        // dictionary indexer throws.
        m_remainGarbageType[garbageType] -= 2;
    }
    public void UpdateRemainGarbageTypes(Dictionary<GarbageType, int> remainTypes)
    {
        m_remainGarbageType = remainTypes;
    }
    public RectTransform JudgeWhichTrash(GarbageType garbageType)
    {
        for (int i = 0; i < m_trashList.Count; i++)
        {
            if (m_trashList[i].GarbageType == garbageType)
                return m_trashList[i].m_flyIconTarget;
        }
        return null;
    }
    public void HideQuestionMask()
    {
        for (int i = 0; i < m_trashList.Count; i++)
        {
            m_trashList[i].m_questionMask.gameObject.SetActive(false);
        }
    }
    public void SetShowInk(bool isLevelShowInk)
    {
        m_levelInk = isLevelShowInk;
        m_trashGrid.SetActive(m_levelInk);
    }

    public void SetLevelTrashTypes(GarbageType[] garbageTypes)
    {
        foreach (var item in m_trashList)
        {
            bool isLevelTrash = false;
            // Linear search; bins whose type isn't in the level's array are hidden, and the rest
            // play their appear animation.
            for (int i = 0; i < garbageTypes.Length; i++)
            {
                if (item.GarbageType == garbageTypes[i])
                {
                    isLevelTrash = true;
                    break;
                }
            }
            if (isLevelTrash)
            {
                item.PlayAppear();
            }
            else
            {
                item.Hide();
            }
        }
    }
}
