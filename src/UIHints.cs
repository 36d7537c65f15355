/*
 * Shows a hint animation and takes it away when the player selects a cell, on either recovery
 * event, when removal finishes, or when time runs out.
 */
using UnityEngine;

public class UIHints : MonoBehaviour
{
    [SerializeField]
    private DaldanexAnimation m_hints;

    private void Awake()
    {
        GameSystem.EventMgr.AddListener(EEventType.Select_A_Cell, Hide);
        GameSystem.EventMgr.AddListener(EEventType.Normal_Recover, Hide);
        GameSystem.EventMgr.AddListener(EEventType.Recover_Once, Hide);
        GameSystem.EventMgr.AddListener(EEventType.Remove_Cells_Done, Hide);
        GameSystem.EventMgr.AddListener(EEventType.Time_Up, Hide);
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(EEventType.Select_A_Cell, Hide);
        GameSystem.EventMgr.DetachListener(EEventType.Normal_Recover, Hide);
        GameSystem.EventMgr.DetachListener(EEventType.Recover_Once, Hide);
        GameSystem.EventMgr.DetachListener(EEventType.Remove_Cells_Done, Hide);
        GameSystem.EventMgr.DetachListener(EEventType.Time_Up, Hide);
    }

    /// <summary>
    /// The optional event argument lets the same method serve direct calls and event listeners.
    /// </summary>
    public bool Show(IEvent evt = null)
    {
        m_hints.Show();
        m_hints.Play(DaldanexAnimation.PlayMode.Forward, null);
        return false;
    }

    /// <summary>
    /// Rewinds before hiding, so the next Show starts the animation from the beginning.
    /// </summary>
    public bool Hide(IEvent evt = null)
    {
        m_hints.Play(DaldanexAnimation.PlayMode.Rewind, null);
        m_hints.Hide();
        return false;
    }
}
