// Stand-in for Unity's UI (UnityEngine.UI), its event system interfaces (UnityEngine.EventSystems)
// and events (UnityEngine.Events): the components keep their values as Unity's do (an image's
// fill clamped to 0..1, a slider's value to its range, a scroll view's content moved by a drag);
// nothing is drawn. Only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Remapped(Dictionary<object, object> map);
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        internal void AddPersistent(Object target, string method, object[] args) => persistent.Add((target, method, args));

        public void Invoke()
        {
            foreach (var (target, method, args) in persistent.ToList())
            {
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == method && x.GetParameters().Length == args.Length);
                Guard(() => m.Invoke(target, args));
            }
            foreach (var l in listeners.ToList()) Guard(() => l());
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Engine.Log("Exception in a click listener: " + (e is TargetInvocationException t ? t.InnerException : e)); }
        }

        internal override UnityEventBase Remapped(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (target, method, args) in persistent) copy.persistent.Add(((Object)Engine.Remap(target, map), method, args));
            foreach (var l in listeners)
                copy.listeners.Add(l.Target != null && map.TryGetValue(l.Target, out var t) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, l.Method) : l);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
        public GameObject pointerEnter, pointerDrag;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which resizes the image's RectTransform to the
        /// pixel size of its sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public bool IsInteractable() => interactable && isActiveAndEnabled
            && gameObject.GetComponentsInParent().All(g => g.interactable);
    }

    internal static class Parents
    {
        internal static IEnumerable<CanvasGroup> GetComponentsInParent(this GameObject g)
        {
            for (var t = g.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<CanvasGroup>()) yield return c;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        float v;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Adds the pointer delta straight to the content position on each allowed axis. Unity's
        /// ScrollRect also applies its movement type (elastic or clamped at the content bounds) and
        /// inertia. Here content can move any distance, so a drag of -620 moves it exactly 620
        /// units left.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var p = content.anchoredPosition;
            content.anchoredPosition = new Vector2(p.x + (horizontal ? eventData.delta.x : 0), p.y + (vertical ? eventData.delta.y : 0));
        }
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
