/*
 * Plays the AmimPlayData entries one after another, each on its own Animation with its clip
 * forward or reversed. Play loads an entry and starts it. Update polls every frame, and once the
 * current Animation stops it advances the index and plays the next entry. After the last entry it
 * invokes m_endPlay once.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimPlay : MonoBehaviour
{
    public List<AmimPlayData> m_amimPlayData;
    public Action m_endPlay;
    public bool m_autoPlay = false;

    /// <summary>
    /// -1 means nothing has started, so Update stays idle until Play runs.
    /// </summary>
    private int m_index = -1;
    private AmimPlayData m_curPlayData;
    private bool m_isEnd;

    void Start()
    {
        if(m_autoPlay)
        {
            Play();
        }
    }

    void Update()
    {
        if(m_index != -1 && m_curPlayData.m_animation != null && !m_curPlayData.m_animation.isPlaying)
        {
            Debug.Log(m_curPlayData.m_clip.name);
            m_index++;
            if(m_index < m_amimPlayData.Count)
            {
                Play(m_index);
            }
            else
            {
                if(!m_isEnd)
                {
                    m_isEnd = true;
                    // Clearing this makes the Update check fail from now on, so the end callback
                    // runs a single time.
                    m_curPlayData.m_animation = null;
                    if (m_endPlay != null)
                    {
                        m_endPlay();
                    }
                }
            }
        }
    }

    public void Play(int index = 0)
    {
        m_index = index;
        if (m_amimPlayData.Count > m_index)
        {
            m_curPlayData = m_amimPlayData[m_index];
            m_curPlayData.m_animation.clip = m_curPlayData.m_clip;
            //正播
            if (m_curPlayData.m_direction == Edirection.Forward)
            {
                m_curPlayData.m_animation[m_curPlayData.m_clip.name].time = 0;
                m_curPlayData.m_animation[m_curPlayData.m_clip.name].speed = 1;
            }
            else //反播
            {
                // Reversed play starts at the clip's end and runs at speed -1, so a 2-second clip
                // goes from time 2 back to 0.
                m_curPlayData.m_animation[m_curPlayData.m_clip.name].time = m_curPlayData.m_clip.length;
                m_curPlayData.m_animation[m_curPlayData.m_clip.name].speed = -1;
            }
            m_curPlayData.m_animation.Play(m_curPlayData.m_clip.name);
        }
    }
}
