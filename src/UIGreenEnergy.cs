/*
 * Green energy indicator that toggles between a full and an empty image, with IsShow tracking
 * whether the full one is shown. Init hides both; PlayScoreAnim plays the score animation and
 * switches to full, and PlayEffect plays the referenced particle system.
 */
using UnityEngine;

public class UIGreenEnergy : MonoBehaviour 
{
	///能量是否显示
	public bool IsShow 
	{
		get;private set;
	}
	
	[SerializeField]
	private DaldanexImage m_full;
	
	[SerializeField]
	private DaldanexImage m_empty;
	
	[SerializeField]
	private DaldanexAnimation m_scoreAnim;
	
	[SerializeField]
	private ParticleSystem m_particlePrefab;

	public void Init()
	{
		m_full.gameObject.SetActive(false);
		m_empty.gameObject.SetActive(false);
	}

	public void PlayEffect()
	{
		m_particlePrefab.Play();
	}
	
	public void Full()
	{
		IsShow = true;
		m_full.gameObject.SetActive(true);
		m_empty.gameObject.SetActive(false);
	}
	
	public void Empty()
	{
		IsShow = false;
		m_full.gameObject.SetActive(false);
		m_empty.gameObject.SetActive(true);
	}
	
	public void PlayScoreAnim()
	{
		m_scoreAnim.Play(DaldanexAnimation.PlayMode.PLAY);
		Full();
	}
}
