/*
 * Destroys its GameObject on the first frame in which every ParticleSystem found under it at Start
 * has stopped; with none found, it is destroyed on the first Update.
 */
using UnityEngine;

/// <summary>
/// 所有粒子播放结束后自动销毁
/// </summary>
public class ParticleAutoEliminate : MonoBehaviour 
{
	private ParticleSystem[] particleSystems;
	
	private void Start()
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
	
	private void Update()
	{
		foreach(ParticleSystem particle in particleSystems)
		{
			if(!particle.isStopped)
			{
				return;
			}
		}
		Destroy(gameObject);
	}
}
