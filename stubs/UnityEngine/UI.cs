// Stand-in for the engine's UI and event system: texts, images, selectables and buttons with
// their navigation and sprite states; the current event system, its selection, input module and
// the dispatch of pointer, selection and submit events to handler components.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>
        /// Sizes the image to its sprite; the stand-in renderer draws no sizes.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MonoBehaviour
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4,
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private bool m_Interactable = true;
        /// <summary>
        /// A Selectable created here starts with navigation mode None, because the field is left at
        /// its default value, unlike Unity, where a new Selectable starts with Automatic
        /// navigation.
        /// </summary>
        [SerializeField] private Navigation m_Navigation;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }

        /// <summary>
        /// Only the flag counts here, unlike Unity, which also returns false when an enclosing
        /// CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        /// <summary>
        /// A pointer down on an interactable selectable makes it the selected object.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // This selects the object for any pointer button and any navigation mode, unlike
            // Unity, which selects only on the left button and only when the navigation mode is
            // not None.
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        [SerializeField] private SpriteState m_SpriteState;

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        private void Press()
        {
            if (isActiveAndEnabled && IsInteractable())
                m_OnClick.Invoke();
        }

        /// <summary>
        /// Any pointer button presses the button here, unlike Unity, which ignores clicks from
        /// buttons other than the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
    }

    /// <summary>
    /// The live event system holds the selection; selecting sends deselect to the old object and
    /// select to the new one.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> ms_lSystems = new List<EventSystem>();
        private GameObject m_goSelected;
        private bool m_bSelecting;

        public static EventSystem current { get { return ms_lSystems.Count > 0 ? ms_lSystems[0] : null; } }

        public GameObject currentSelectedGameObject { get { return m_goSelected ? m_goSelected : null; } }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

        private void OnEnable() { ms_lSystems.Add(this); }
        private void OnDisable() { ms_lSystems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            // A call made while a selection change is in progress returns silently here, unlike
            // Unity, which also logs an error.
            if (m_bSelecting || selected == currentSelectedGameObject)
                return;
            m_bSelecting = true;
            BaseEventData eventData = new BaseEventData(this);
            ExecuteEvents.Execute(currentSelectedGameObject, eventData, ExecuteEvents.deselectHandler);
            m_goSelected = selected;
            ExecuteEvents.Execute(selected, eventData, ExecuteEvents.selectHandler);
            m_bSelecting = false;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, e) => h.OnPointerExit((PointerEventData)e); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, e) => h.OnSelect(e); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, e) => h.OnDeselect(e); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }

        /// <summary>
        /// Calls every live enabled component of the target that handles the event; false when
        /// there is none, or no target.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (!target)
                return false;
            bool bHandled = false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                    continue;
                // An exception from a handler propagates to the caller and skips the remaining
                // handlers, unlike Unity, which catches it, logs it and goes on.
                functor(handler, eventData);
                bHandled = true;
            }
            return bHandled;
        }
    }
}
