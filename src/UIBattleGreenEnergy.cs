/*
 * One star on the win screen. Show plays a forward animation, and when it ends the stored callback
 * runs and then the particle effect is turned on and played. Hide turns off both the animation and
 * the particles.
 */
using UnityEngine;
using UnityEngine.UI;
using static LinkGameConst;

public class UIBattleGreenEnergy : MonoBehaviour
{
    private VoidDelegate m_onStarAnimFinished;
    [SerializeField] private DaldanexAnimation m_anim;
    [SerializeField] private ParticleSystem m_particle;
    [SerializeField] private DaldanexImage m_full;
    [SerializeField] private DaldanexImage m_empty;

    void Start() {
        // The finish hook is set before the first Hide, so it is in place for any later Show.
        m_anim.OnForwardFinished = OnStarAnimationFinished;
        Hide();
    }


    public void Full() {
        m_full.gameObject.SetActive(true);
    }
    public void Show(VoidDelegate onStarAnimFinished) {
        // A null argument keeps the previous callback instead of clearing it.
        if (onStarAnimFinished != null) {
            m_onStarAnimFinished = onStarAnimFinished;
        }
        m_anim.Show();
        m_anim.Play(DaldanexAnimation.PlayMode.Forward);
    }

    public void Hide() {
        m_anim.Hide();
        m_particle.gameObject.SetActive(false);
    }

    private void OnStarAnimationFinished() {
        // The callback runs before the particles start; UIBattleWin uses it to chain the next
        // star.
        if (m_onStarAnimFinished != null) {
            m_onStarAnimFinished.Invoke();
        }
        m_particle.gameObject.SetActive(true);
        m_particle.Play();
    }
}
