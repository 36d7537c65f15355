// Stand-in for the maker's framework screen base (UIBase): plain replacement so the project's code
// runs here. Awake registers the screen's event map and calls OnAwaked; OnDestroy detaches it.
using UnityEngine;

public class UIBase : MonoBehaviour
{
    SysEventData[] m_eventMap;

    /// <summary>The events this screen listens to; may be null.</summary>
    protected virtual SysEventData[] GetUIEventMap() => null;
    protected virtual void OnAwaked() { }
    protected virtual void OnStarted() { }
    protected virtual void OnDestroyed() { }
    protected virtual void OnShowed(IEvent evt) { }
    protected virtual void OnHided(IEvent evt) { }

    void Awake()
    {
        m_eventMap = GetUIEventMap();
        if (m_eventMap != null)
            foreach (var e in m_eventMap) GameSystem.EventMgr.AddListener(e.EventID, e.Handler);
        OnAwaked();
    }

    void Start() => OnStarted();

    void OnDestroy()
    {
        if (m_eventMap != null)
            foreach (var e in m_eventMap) GameSystem.EventMgr.DetachListener(e.EventID, e.Handler);
        OnDestroyed();
    }

    /// <summary>Activates the screen and calls OnShowed; false lets other listeners hear the event.</summary>
    public bool Show(IEvent evt = null)
    {
        gameObject.SetActive(true);
        OnShowed(evt);
        return false;
    }

    /// <summary>Deactivates the screen and calls OnHided; false lets other listeners hear the event.</summary>
    public bool Hide(IEvent evt = null)
    {
        gameObject.SetActive(false);
        OnHided(evt);
        return false;
    }
}
