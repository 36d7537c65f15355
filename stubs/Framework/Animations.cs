// Stand-in for the maker's framework animation players (DaldanexAnimation, EyeahAnimation) and popup
// frame (DaldanexPopupFrame): plain replacement so the project's code runs here. Nothing is drawn: a
// play lasts `duration` seconds of frames (while the object is active), then stops and calls back.
using System;
using UnityEngine;

public class DaldanexAnimation : MonoBehaviour
{
    /// <summary>One value under each name that means the same.</summary>
    public enum PlayMode
    {
        Forward, FORWARD = Forward,
        once, PLAY = once,
        Backward, BACKWARD = Backward,
        BACKWARD_IMMEDIATE,
        Rewind,
        Loop,
        Stop, STOP = Stop,
        PAUSE,
        RESUME,
        CONTINUE,
    }

    /// <summary>Clip names (every clip plays for `duration`; a null clip name means the default clip).</summary>
    public string[] Clips = new string[0];
    /// <summary>Seconds a clip plays.</summary>
    public float duration = 0.5f;
    public Action OnForwardFinished;
    public Action OnBackwardFinished;

    [NonSerialized] float m_time;
    [NonSerialized] int m_dir;          // +1 forward, -1 backward, 0 stopped
    [NonSerialized] bool m_loop, m_paused;

    public void Show() => gameObject.SetActive(true);
    public void Hide() => gameObject.SetActive(false);

    public void Play() => Play(PlayMode.Forward, null);
    public void Play(PlayMode mode) => Play(mode, null);
    public void Play(PlayMode mode, string clipName)
    {
        switch (mode)
        {
            case PlayMode.Forward: case PlayMode.once: Begin(0f, 1, false); break;
            case PlayMode.Loop: Begin(0f, 1, true); break;
            case PlayMode.Backward: Begin(m_dir != 0 ? m_time : duration, -1, false); break;
            case PlayMode.BACKWARD_IMMEDIATE: m_time = 0f; m_dir = 0; OnBackwardFinished?.Invoke(); break;
            case PlayMode.Rewind: case PlayMode.Stop: m_time = 0f; m_dir = 0; m_paused = false; break;
            case PlayMode.PAUSE: m_paused = true; break;
            case PlayMode.RESUME: case PlayMode.CONTINUE: m_paused = false; break;
        }
    }

    void Begin(float from, int dir, bool loop)
    {
        m_time = from; m_dir = dir; m_loop = loop; m_paused = false;
    }

    void Update()
    {
        if (m_dir == 0 || m_paused) return;
        m_time += m_dir * Time.deltaTime;
        if (m_dir > 0 && m_time >= duration - 1e-4f)
        {
            if (m_loop) { m_time -= duration; return; }
            m_time = duration; m_dir = 0;
            OnForwardFinished?.Invoke();
        }
        else if (m_dir < 0 && m_time <= 1e-4f)
        {
            m_time = 0f; m_dir = 0;
            OnBackwardFinished?.Invoke();
        }
    }
}

public class EyeahAnimation : DaldanexAnimation { }

/// <summary>Show activates the frame and calls OnShowAnimCompleted after `duration`; Hide deactivates it
/// after `duration` (at once if it is not active) and calls OnHideAnimCompleted.</summary>
public class DaldanexPopupFrame : MonoBehaviour
{
    public float duration = 0.3f;
    public Action OnShowAnimCompleted;
    public Action OnHideAnimCompleted;

    [NonSerialized] float m_left;
    [NonSerialized] int m_state;        // 1 showing, -1 hiding, 0 idle

    public void Show()
    {
        gameObject.SetActive(true);
        m_state = 1; m_left = duration;
    }

    public void Hide()
    {
        m_state = -1; m_left = duration;
        if (!gameObject.activeInHierarchy) Finish();
    }

    void Update()
    {
        if (m_state != 0 && (m_left -= Time.deltaTime) <= 1e-4f) Finish();
    }

    void Finish()
    {
        var s = m_state;
        m_state = 0;
        if (s > 0) OnShowAnimCompleted?.Invoke();
        else { gameObject.SetActive(false); OnHideAnimCompleted?.Invoke(); }
    }
}
