using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches the game between its states: loads the state's scene and, once it is built and before
/// its first frame, raises the event that the scene waits for.
/// </summary>
public static class GameRoot
{
    static string s_scene;
    static int s_startEvent;

    public static void SwitchToState(EGameStateType state)
    {
        switch (state)
        {
            case EGameStateType.HomeMain:
            case EGameStateType.Menu:
                Load("Home", (int)EEventType.choose_level_once);
                break;
            case EGameStateType.HomeBossSelect:
            case EGameStateType.EnterBossLevel:
                Load("BossSelect", 0);
                break;
            case EGameStateType.battle:
                Load("Battle", (int)EEventType.EnterGameUI);
                break;
            case EGameStateType.InGameState:
                Load("Battle", (int)EEventType.EnterBossGameUI);
                break;
        }
    }

    static void Load(string scene, int startEvent)
    {
        s_scene = scene;
        s_startEvent = startEvent;
        SceneManager.SceneBuilt -= OnSceneBuilt;
        SceneManager.SceneBuilt += OnSceneBuilt;
        SceneManager.LoadScene(scene);
    }

    static void OnSceneBuilt(string scene)
    {
        if (scene != s_scene)
        {
            return;
        }
        SceneManager.SceneBuilt -= OnSceneBuilt;
        if (s_startEvent != 0)
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(s_startEvent));
        }
    }
}

/// <summary>
/// Sits in the Loading scene: loads the tables and the saved player, fills its loader's progress
/// from 0 to 1 over m_loadTime seconds, then goes to the home screen.
/// </summary>
public class LoaderManager : MonoBehaviour
{
    public class Loader
    {
        public AsyncOperation op = new AsyncOperation();
    }

    public List<Loader> m_loaders;
    public float m_loadTime = 1f;
    private bool m_isDone;

    private void Awake()
    {
        GameTables.LoadAll();
        Singleton<GameSaver>.Instance.Load();
        m_loaders = new List<Loader> { new Loader() };
    }

    private void Update()
    {
        AsyncOperation op = m_loaders[0].op;
        if (op.progress < 1f)
        {
            op.progress = Mathf.Min(1f, op.progress + Time.deltaTime / m_loadTime);
        }
        else if (!m_isDone)
        {
            m_isDone = true;
            GameRoot.SwitchToState(EGameStateType.HomeMain);
        }
    }
}
