/*
 * Drives a cell's appear clip forward to show the cell and backward to hide it, and also plays its
 * click and error effects. A play method sets the direction and the callback, then marks the state
 * Playing. Update polls the Animation, and when it stops, marks the state Finished and runs the
 * matching callback once.
 */
using System;
using UnityEngine;

public class CellAnimation : MonoBehaviour {
    [SerializeField]
    private GameObject m_errorEffect;

    public AnimationClip m_appearAni;
    public AnimationClip m_clickAni;
    public Animation m_animation;
    public EyeahAnimation m_eyeahAni;

    /// <summary>
    /// None after Rewind, Playing while the appear clip runs, Finished once Update sees it stop.
    /// </summary>
    private AnimationState m_state;
    private bool m_isPlayBack;
    private Action m_afterShowAnimation;
    private Action m_afterHideAnimation;

    public bool IsPlaying
    {
        get
        {
            return m_state == AnimationState.Playing;
        }
    }

    public bool IsPlayed
    {
        get
        {
            return m_state == AnimationState.Finished;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The cell starts hidden until something activates it.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // Hides the error effect when the EyeahAnimation reports that its forward play has
        // finished.
        m_eyeahAni.OnForwardFinished = HideError;
    }

    // Update is called once per frame
    void Update () {
		if(IsPlaying && !m_animation.isPlaying)
        {
            m_state = AnimationState.Finished;
            OnFinished();
        }
	}

    /// <summary>
    /// Each callback is cleared after it runs, so a later finish cannot call it twice.
    /// </summary>
    private void OnFinished()
    {
        if(m_isPlayBack)
        {
            if (m_afterHideAnimation != null)
            {
                m_afterHideAnimation();
            }
            m_afterHideAnimation = null;
        }
        else
        {
            if (m_afterShowAnimation != null)
            {
                m_afterShowAnimation();
            }
            m_afterShowAnimation = null;
        }
    }

    public void Rewind(bool isPlayBack)
    {
        m_state = AnimationState.None;
        m_isPlayBack = isPlayBack;
        if (isPlayBack)
        {
            SetAnimation(m_appearAni.name, -1, m_appearAni.length);
        }
        else
        {
            SetAnimation(m_appearAni.name, 1, 0);
        }
        // Sample applies the pose at the chosen end of the clip. Stop leaves it there with no
        // Playing state, so no callback fires.
        m_animation.Stop();
    }

    private void SetAnimation(string animationName, float speed, float startTime)
    {
        m_animation[animationName].speed = speed;
        m_animation[animationName].time = startTime;
        m_animation.Sample();
    }

    public void Restart(bool isPlayBack, Action afterPlayAnim)
    {
        Rewind(isPlayBack);
        if (isPlayBack)
        {
            PlayHideAnim(afterPlayAnim);
            return;
        }
        ShowAppearAnim(afterPlayAnim);
    }

    public void ShowAppearAnim(Action afterPlayShowAnim = null)
    {
        m_isPlayBack = false;
        m_afterShowAnimation = afterPlayShowAnim;
        SetAnimation(m_appearAni.name, 1, 0);
        m_animation.Play(m_appearAni.name);
        // The state is set after Play, so the next Update poll sees a running Animation.
        m_state = AnimationState.Playing;
    }

    public void PlayHideAnim(Action afterPlayHideAnim)
    {
        m_isPlayBack = true;
        m_afterHideAnimation = afterPlayHideAnim;
        SetAnimation(m_appearAni.name, -1, m_appearAni.length);
        m_animation.Play(m_appearAni.name);
        m_state = AnimationState.Playing;
    }

    /// <summary>
    /// Runs the pending appear callback early. Because it is then cleared, the later finish of the
    /// appear clip calls nothing.
    /// </summary>
    public void PlayNextCells()
    {
        if (m_afterShowAnimation != null)
        {
            m_afterShowAnimation();
        }
        m_afterShowAnimation = null;
    }

    public void PlayClickAni()
    {
        // The state is not changed, so no callback follows the click clip.
        m_animation.Play(m_clickAni.name);
    }

    public void PlayErrorAni()
    {
        m_errorEffect.SetActive(true);
        m_eyeahAni.Play(EyeahAnimation.PlayMode.Loop,m_eyeahAni.Clips[3]);
    }

    private void HideError()
    {
        m_errorEffect.SetActive(false);
    }

    private enum AnimationState
    {
        None,
        Playing,
        Finished
    }
}
