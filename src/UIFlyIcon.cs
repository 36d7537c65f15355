/*
 * A flying garbage icon that takes its type and sprite from garbage data and is moved by a tween
 * the caller owns. Completed hooks arrival to that tween. On arrival it plays a sound, leaves a
 * particle burst behind, raises The_Trash_Garbage with its type and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class UIFlyIcon : MonoBehaviour
{
    [SerializeField]
    private DaldanexImage m_icon;

    [SerializeField]
    private ParticleSystem m_reachTrashEffect;

    [SerializeField]
    private AudioClipData m_flyIconAudio;

    private ParticleSystem m_particle;
    private GarbageType m_garbageType;
    public GarbageType GarbageType { get { return m_garbageType; } }
    private Vector3 m_originalPos;

    private void Start()
    {
        m_originalPos = transform.position;
    }

    /// <summary>
    /// Adds the arrival handling to the caller's tween.
    /// </summary>
    public void Completed(ref Tweener tweener)
    {
        tweener.OnComplete(AfterPlayingEffect);
    }

    /// <summary>
    /// Null data leaves the type at its default and the sprite unchanged.
    /// </summary>
    public void FillGarbageData(GARBAGE_DATA garbageData)
    {
        if (garbageData != null)
        {
            m_garbageType = (GarbageType)garbageData.TYPE;
            m_icon.CreateSprite(garbageData.ATLAS, garbageData.ICON);
        }
    }

    private void AfterPlayingEffect()
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_flyIconAudio);
        // The particles are created under the icon and then moved to its parent. This keeps them
        // alive when the icon is destroyed below.
        m_particle = Instantiate(m_reachTrashEffect, transform, false);
        m_particle.transform.SetParent(transform.parent);
        m_particle.Play();
        PlayTrashAnimation();
        Destroy(gameObject);
    }

    private void PlayTrashAnimation()
    {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(EEventType.The_Trash_Garbage, GarbageType));
    }
}
