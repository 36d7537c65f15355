/*
 * Turns pointer clicks on a cell button into edits of its EditCell: left clicks call
 * ButtonLeftClick and right clicks call ButtonRightClick through two UnityEvents.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Editbtn : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent leftClick;
    public UnityEvent rightClick;
    public EditCell m_ec;
    /// <summary>
    /// m_ec must already be assigned when Awake runs, since its methods are added as listeners
    /// here; other buttons, such as the middle one, do nothing.
    /// </summary>
    private void Awake()
    {
        leftClick.AddListener(m_ec.ButtonLeftClick);
        rightClick.AddListener(m_ec.ButtonRightClick);
    }

    public void OnPointerClick(PointerEventData eventData)
    {      
        if (eventData.button == PointerEventData.InputButton.Left )
        {
            leftClick.Invoke();          
        }
        if(eventData.button == PointerEventData.InputButton.Right) 
        
        {          
            rightClick.Invoke();
        }
    }
}
