// Stand-in for Unity's EventSystems: the pointer and drag handler interfaces scripts implement and
// the pointer event data passed to them. There is no event system here: the host makes the event
// data and calls the handlers itself, as Unity's input module would.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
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

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        // host: event data for a pointer event the host sends.
        public PointerEventData()
        {
        }

        // The pointer's screen position in pixels.
        public Vector2 position { get; set; }

        // The object being dragged, if any.
        public GameObject pointerDrag { get; set; }

        // The camera of the press (host: settable).
        public Camera pressEventCamera { get; set; }
    }
}
