/*
 * Overlay marker that takes its target's anchors and size and, on click, forwards the click to
 * that target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Sign : MonoBehaviour, IPointerClickHandler
{
    GameObject m_target;

    void Start()
    {

    }

    public void SetTarget(RectTransform target)
    {

        m_target = target.gameObject;
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.anchorMin = target.anchorMin;
        rect.anchorMax = target.anchorMax;
        rect.sizeDelta = target.sizeDelta;
    }
    void DoSuccess()
    {
        GameSystem.EventMgr.TriggerEvent(new GameEvent(GEventType.NEXT_NEWBIE_GUIDE));
    }
    public void OnPointerClick(PointerEventData eventData)
    {

        // Only targets with a Button advance the guide; the guide event is raised before the click
        // reaches the target.
        if (ExecuteEvents.CanHandleEvent<Button>(m_target))
        {
            DoSuccess();
            ExecuteEvents.Execute(m_target, eventData, ExecuteEvents.pointerClickHandler);
        }
    }
}
