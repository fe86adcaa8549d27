// Stand-ins for UnityEngine.UI (Image, Text, Button, Canvas), UnityEngine.Events,
// UnityEngine.EventSystems and UnityEngine.SceneManagement. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// This stub drops the event system argument, whereas Unity's BaseEventData keeps a
        /// reference to it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Calls the function on each active, enabled component of the target that handles T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<T>())
            {
                var b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                functor(c, eventData);
                any = true;
            }
            return any;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    /// <summary>The named scene is built by the host's builder at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.RequestScene(sceneName);
            // The returned AsyncOperation has no members here, so callers cannot poll isDone or
            // progress as they can in Unity.
            return new AsyncOperation();
        }
    }
}
