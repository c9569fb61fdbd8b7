// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events: UI components as
// data (text, images, buttons, fields, sliders, scroll rects, graphics with their vertices),
// event handler interfaces and pointer data, and UnityEvent. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceCamera = 1 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class CanvasRenderer : Component { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Dictionary<object, object> map);
        protected static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            if (d.Target is Object o && map.TryGetValue(o, out var n)) return Delegate.CreateDelegate(d.GetType(), n, d.Method);
            return d;
        }
    }

    /// <summary>A persistent listener list: Invoke calls them in order, as a Button's OnClick does.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in calls) e.calls.Add((UnityAction)Remap(c, map));
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void Invoke(T0 v) { foreach (var c in calls.ToList()) c(v); }
        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            foreach (var c in calls) e.calls.Add((UnityAction<T0>)Remap(c, map));
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public PointerEventData(EventSystem es) { }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public bool raycastTarget = true;
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>The vertices the last rebuild produced.</summary>
        public readonly List<UIVertex> Vertices = new List<UIVertex>();
        public virtual void SetVerticesDirty() { }
        /// <summary>Fills the vertex list as the canvas does on a rebuild.</summary>
        public void Rebuild() { Vertices.Clear(); OnFillVBO(Vertices); }
        protected virtual void OnFillVBO(List<UIVertex> vbo) { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public override Texture mainTexture => sprite?.texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>A tap on the button, as the event system delivers it.</summary>
        public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        float v;
        public float value
        {
            get => v;
            set
            {
                float n = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (n == v) return;
                v = n; onValueChanged.Invoke(n);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Graphic placeholder;
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        Vector2 dragStartContent, dragStartPointer;
        public bool IsDragging { get; private set; }
        public virtual void OnInitializePotentialDrag(PointerEventData e) { }
        public virtual void OnBeginDrag(PointerEventData e) { IsDragging = true; dragStartPointer = e.position; dragStartContent = content ? content.anchoredPosition : Vector2.zero; }
        public virtual void OnDrag(PointerEventData e)
        {
            if (!IsDragging || !content) return;
            var d = e.position - dragStartPointer;
            if (!horizontal) d.x = 0;
            if (!vertical) d.y = 0;
            // Moves the content by the raw pointer travel, with no clamping to the viewport, no
            // elasticity and no inertia, unlike Unity's ScrollRect.
            content.anchoredPosition = dragStartContent + d;
        }
        public virtual void OnEndDrag(PointerEventData e) { IsDragging = false; }
        /// <summary>Nothing to stop: content moves only while dragged.</summary>
        public void StopMovement() { }
    }
}
