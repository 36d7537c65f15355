// Stand-in for the game engine's UI, event-system, UnityEvent and Playables types (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Events, UnityEngine.Playables): plain replacement so the
// project's code runs here. Nothing is drawn: the components hold their values, clicks come from
// Engine.Click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void RemoveAllListeners() => m_calls.Clear();
        public void Invoke() { foreach (var c in m_calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public InputButton button { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (go != null && go.activeInHierarchy)
                foreach (var c in go.m_comps) if (c is T t && !c.m_destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(t);
            return list;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var list = Handlers<T>(target);
            foreach (var h in list)
                try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
            return list.Count > 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour { public Color color { get; set; } = Color.white; }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class Image : Graphic { public Sprite sprite { get; set; } }

    public class Selectable : UIBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable { public float value { get; set; } }

    public class InputField : Selectable { public string text { get; set; } = ""; }

    /// <summary>Places its children in rows of constraintCount, cellSize apart, each frame as the engine's layout does.</summary>
    public class GridLayoutGroup : UIBehaviour
    {
        public int constraintCount { get; set; } = 2;
        public Vector2 cellSize = new Vector2(100, 100);

        void Update()
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).localPosition = new Vector3(i % constraintCount * cellSize.x, -(i / constraintCount) * cellSize.y, 0);
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Placeholder: the namespace is imported, nothing in it is used.</summary>
    public class PlayableDirector : Behaviour { }
}
