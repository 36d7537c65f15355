/*
 * Puts an ink blot at a random spot when the trash prop is used, plays it forward with a sound,
 * and when it finishes hides it and raises ClearSelect_Inking. m_isShowing tracks whether a blot
 * is live, so the game-event handlers and Hide act only on a live blot.
 */
using UnityEngine;
using Daldanex.UI;
using Daldanex.Framework;

public class UITrashInk : MonoBehaviour {

    [SerializeField]
    DaldanexAnimation m_inkAnim;
    [SerializeField]
    AudioClip m_inkClip;
    
    bool m_isShowing;
    void Awake()
    {
        this.Hide();
        AddEventsListener();
    }

    /// <summary>
    /// 为需要的内容添加事件侦听
    /// </summary>
    private void AddEventsListener()
    {
        // GameStart resumes a showing blot; PlayerQuit hides and pauses it.
        GameSystem.EventMgr.AddListener(GameEventType.GameStart, OnGameStart);
        GameSystem.EventMgr.AddListener(GameEventType.PlayerQuit, OnGamePause);
        GameSystem.EventMgr.AddListener(GameEventType.UseProp_Trash, OnShowInk);
    }

    void Start()
    {        
        m_inkAnim.OnForwardFinished = OnInkAnimationFinished;
    }

    void OnDestroy()
    {
        DetachEventsListener();
    }

    /// <summary>
    /// 清除事件侦听
    /// </summary>
    private void DetachEventsListener()
    {
        GameSystem.EventMgr.DetachListener(GameEventType.GameStart, OnGameStart);
        GameSystem.EventMgr.DetachListener(GameEventType.PlayerQuit, OnGamePause);
        GameSystem.EventMgr.DetachListener(GameEventType.UseProp_Trash, OnShowInk);
    }

    bool OnShowInk(IEvent evt)
    {
        this.Show();
        return false;
    }

    bool OnGameStart(IEvent evt)
    {
        if (m_isShowing)
        {
            m_inkAnim.Show();
            m_inkAnim.Play(DaldanexAnimation.PlayMode.CONTINUE);
        }
        return false;
    }

    bool OnGamePause(IEvent evt)
    {
        if (m_isShowing)
        {
            m_inkAnim.Hide();
            m_inkAnim.Play(DaldanexAnimation.PlayMode.PAUSE);
        }
        return false;
    }

    void OnInkAnimationFinished()
    {
        this.Hide();
        // Raised only after the blot hides, so listeners act once the ink is gone.
        GameSystem.EventMgr.TriggerEvent(new GameEvent(GameEventType.ClearSelect_Inking));
    }

    private void Show()
    {
        // Random.Range with ints excludes the upper bound, so each axis picks from -8 to 8. Times
        // 50 this spans -400 to 400, e.g. 3 and -8 place the blot at (150, -400).
        int xPos = Random.Range(-8, 9);
        int yPos = Random.Range(-8, 9);
        this.transform.localPosition = new Vector3(xPos * 50, yPos * 50);
        m_inkAnim.Show();
        m_inkAnim.Play(DaldanexAnimation.PlayMode.FORWARD);
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_inkClip.name);
        m_isShowing = true;
    }

    private void Hide()
    {
        if (m_isShowing)
        {
            // Only a live blot plays backward; when called from Awake, m_isShowing is still false,
            // so the blot is just hidden.
            m_inkAnim.Play(DaldanexAnimation.PlayMode.BACKWARD);
        }
        m_inkAnim.Hide();
        m_isShowing = false;
    }

}
