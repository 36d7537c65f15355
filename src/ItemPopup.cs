/*
 * Shows a popup with a garbage item's name and description when the UI_ShowItemPopUp event fires,
 * and hides it when the confirm button is clicked. OnShowed stores the event's GARBAGE_DATA, opens
 * the frame and fills both texts at once, and OnHided closes the frame.
 */
using UnityEngine;

public class ItemPopup : UIBase 
{
	public DaldanexPopupFrame m_popFrame;

	public DaldanexButton m_determineBtn;

	public DaldanexText m_garbageName;

	public DaldanexText m_garbageDescription;

	private GARBAGE_DATA m_garbageData;

	protected override SysEventData[] GetUIEventMap()
	{
		return new SysEventData[]
		{
			new SysEventData((int)EventID_UI.UI_ShowItemPopUp,Show)
		};
	}
	
	#region UIBase

	protected override void OnAwaked()
	{
		
	}
	
	protected override void OnStarted()
	{
		UIEvents();		
	}
	
	protected override void OnDestroyed()
	{
		
	}
	
	protected override void OnShowed(IEvent evt)
	{
		// The event's first parameter must be a GARBAGE_DATA; the cast throws for any other type.
		m_garbageData = (GARBAGE_DATA)evt.GetParam1();
		m_popFrame.Show();
		OnPopFrameShowFinished();
	}
	
	protected override void OnHided(IEvent evt)
	{
		m_popFrame.Hide();
	}
	
	#endregion
	
	private void OnPopFrameShowFinished()
	{
		m_garbageName.Text = m_garbageData.NAME;
		m_garbageDescription.Text = m_garbageData.DESCRIPTION;
	}
	
	#region UIEvents
	
	private void UIEvents()
	{
		m_determineBtn.m_button.onClick.AddListener(OnClicked_Determine);
	}
	
	private void OnClicked_Determine()
	{
		Hide();
	}
	
	#endregion
}
