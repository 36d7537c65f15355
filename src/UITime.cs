/*
 * Shows the remaining time and changes to it. SetTimeText writes the seconds, and ShowAddTime and
 * ShowLoseTime pop up a plus or minus label and nudge the time text with an animation clip.
 * PlayTimeLess and StopTimeLess start and stop a looping clock animation and sound. Start records
 * the time text's local position so it can be restored after each nudge.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Daldanex.UI;

public class UITime : MonoBehaviour {
    //add time
    [SerializeField]
    Text m_addTimeTx;
    //lose time
    [SerializeField]
    Text m_loseTimeTx;
    //remain time
    [SerializeField]
    Text m_timeTx;

    [SerializeField] DaldanexAnimation m_addTimeAnim;
    [SerializeField] DaldanexAnimation m_loseTimeAnim;
    [SerializeField] DaldanexAnimation m_RemainTimeAnim;

    [SerializeField] DaldanexAnimation m_clockMoveAnim;    
    [SerializeField] DOTweenAnimation m_flyEffect;

    [SerializeField] AudioClip m_TimeUP;

    AudioSource m_clockAudio;
    bool m_clockPlaying;
    Vector3 m_originalPos;
    #region Built-in

    void Awake()
    {
        
    }

    void OnDestroy()
    {
        
    }

    void Start()
    {
        // Rewinds the fly effect tweens with that id so they start from their beginning state.
        m_flyEffect.DORewindAllById("1");
        HideAddTimeObj();
        // Each popup hides itself when its forward animation ends.
        m_addTimeAnim.OnForwardFinished = HideAddTimeObj;
        HideLoseTimeObj();
        m_loseTimeAnim.OnForwardFinished = HideLoseTimeObj;
        m_originalPos = m_RemainTimeAnim.gameObject.transform.localPosition;
    }

    #endregion

    void HideLoseTimeObj()
    {
        m_loseTimeAnim.Hide();
    }

    void HideAddTimeObj()
    {
        m_addTimeAnim.Hide();
    }

    public void SetTimeText(float remainTime)
    {
        // One decimal place, e.g. 12.34 shows 12.3.
        m_timeTx.text = remainTime.ToString("F1");
    }

    public void ShowAddTime(float addTime)
    {
        m_addTimeTx.text = string.Format("+{0} s", addTime);

        m_addTimeAnim.Show();
        m_addTimeAnim.Play();

        

        // Clip 1 is used for added time and clip 0 for lost time; both return the text to
        // m_originalPos when they end.
        m_RemainTimeAnim.Play(DaldanexAnimation.PlayMode.FORWARD, m_RemainTimeAnim.Clips[1]);

        m_RemainTimeAnim.OnForwardFinished = BackOriginalPos;
    }

    public void ShowLoseTime(float loseTime)
    {
        m_loseTimeTx.text = string.Format("-{0} s", loseTime);

        m_loseTimeAnim.Show();
        m_loseTimeAnim.Play();

        

        m_RemainTimeAnim.Play(DaldanexAnimation.PlayMode.FORWARD, m_RemainTimeAnim.Clips[0]);
        m_RemainTimeAnim.OnForwardFinished = BackOriginalPos;
    }
    void BackOriginalPos()
    {
        m_RemainTimeAnim.gameObject.transform.localPosition = m_originalPos;
    }
    /// <summary>
    /// 播放时间闹钟动效
    /// </summary>
    public void PlayTimeLess()
    {
        // The flag makes repeat calls do nothing until StopTimeLess clears it.
        if (m_clockPlaying)
            return;
        m_clockPlaying = true;
        m_clockMoveAnim.Play();

        // The sound source is created once, set to loop and parented here, then reused on later
        // calls by reactivating it.
        if (m_clockAudio == null)
        {
            m_clockAudio = UnitySingleton<AudioManager>.Instance.PlayLongSoundEffect(m_TimeUP);
            m_clockAudio.loop = true;
            m_clockAudio.transform.SetParent(this.transform);
        }
        else
        {
            m_clockAudio.gameObject.SetActive(true);
            m_clockAudio.Play();
        }
    }

    public void StopTimeLess()
    {
        m_clockPlaying = false;
        m_clockMoveAnim.Play(DaldanexAnimation.PlayMode.BACKWARD);
        if(m_clockAudio != null)
        {
            m_clockAudio.Stop();
            m_clockAudio.gameObject.SetActive(false);
        }
            
    }
}
