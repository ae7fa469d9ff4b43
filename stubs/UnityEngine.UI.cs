// Stand-in for Unity's UI packages (UnityEngine.UI, UnityEngine.EventSystems, CanvasGroup):
// plain state holders, with drag events forwarded by ScrollRect.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Filled
        }

        public Sprite sprite;
        public Type type = Type.Simple;
        public float fillAmount = 1f;

        /// <summary>
        /// Does nothing here; in Unity it resizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : Behaviour, EventSystems.IBeginDragHandler, EventSystems.IDragHandler, EventSystems.IEndDragHandler
    {
        public float verticalNormalizedPosition = 1f;
        public bool Dragging { get; private set; }

        public void OnBeginDrag(EventSystems.PointerEventData eventData) => Dragging = true;
        public void OnDrag(EventSystems.PointerEventData eventData) => Dragging = true;
        public void OnEndDrag(EventSystems.PointerEventData eventData) => Dragging = false;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// Never assigned, so always null here, whereas Unity sets it to the active EventSystem.
        /// </summary>
        public static EventSystem current { get; }

        /// <summary>
        /// Always false here, since nothing is raycast.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;

        /// <summary>
        /// Adds no hits here, unlike Unity, which fills the list with the UI elements under the
        /// pointer.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
