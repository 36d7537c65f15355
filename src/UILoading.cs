/*
 * Loading bar that looks for a LoaderManager each frame until one exists, then sets the slider
 * from the first loader's operation progress and logs on every frame.
 */
using UnityEngine;

public class UILoading : MonoBehaviour 
{
	private LoaderManager m_manager;
	
	public DaldanexSlider m_slider;


#region unity methods
	
	private void Start()
	{
		m_slider.m_slider.value = 0;
	}
	
	private void Update()
	{
		if(m_manager == null)
		{
			m_manager = FindObjectOfType<LoaderManager>();
		}
		if(m_manager != null)
		{
			Debugger.Log("正在加载");
			if(m_manager.m_loaders != null)
			{
				m_slider.m_slider.value = m_manager.m_loaders[0].op.progress;
			}
		}
	}
	
#endregion
}
