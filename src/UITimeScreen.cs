/*
 * Shows a countdown overlay that restarts its tween on Show and rewinds it on Hide; Show is
 * ignored while already showing, and Awake starts it hidden.
 */
using UnityEngine;
using DG.Tweening;
using Daldanex.UI;

public class UITimeScreen : MonoBehaviour {
        
    [SerializeField] DOTweenAnimation m_countdownEffect;
    bool m_isShowing = true;
    float m_nowTime;

    void Awake()
    {
        Hide();
    }

    public void Show()
    {
        if (m_isShowing)
            return;
        m_isShowing = true;
        this.gameObject.SetActive(true);
        m_countdownEffect.DORestart();
    }

    public void Hide()
    {
        m_isShowing = false;
        m_countdownEffect.DORewind();
        this.gameObject.SetActive(false);
    }
}
