/*
 * Serializable bundle of an Animation, a clip and a play direction.
 */
using UnityEngine;

[System.Serializable]
public struct AmimPlayData
{
    public Animation m_animation;
    public AnimationClip m_clip;
    public Edirection m_direction;

}
