// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem with a plain graphic raycaster (no
// input module: pointer handlers are called by whoever drives the UI), the event data and the handler
// interfaces. Screen space is the canvas world space (one screen-space overlay canvas).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (ReferenceEquals(current, this))
                current = null;
            base.OnDisable();
        }

        // Every active, enabled Graphic with raycastTarget whose world rect holds the position, top-most
        // (last in hierarchy order) first; a parent CanvasGroup with blocksRaycasts off hides its graphics.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic graphic, List<int> order)>();
            foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>())
            {
                if (!graphic.enabled || !graphic.gameObject.activeInHierarchy || !graphic.raycastTarget)
                    continue;
                if (!Contains(graphic.rectTransform, eventData.position) || !CanvasGroup.Allows(graphic.transform, g => g.blocksRaycasts))
                    continue;
                hits.Add((graphic, HierarchyOrder(graphic.transform)));
            }
            hits.Sort((a, b) => CompareOrder(b.order, a.order));
            for (int i = 0; i < hits.Count; i++)
            {
                raycastResults.Add(new RaycastResult
                {
                    gameObject = hits[i].graphic.gameObject,
                });
            }
        }

        static bool Contains(RectTransform rt, Vector2 point)
        {
            Rect r = rt.rect;
            Vector3 p = rt.position, s = rt.lossyScale;
            float x0 = p.x + r.xMin * s.x, x1 = p.x + r.xMax * s.x;
            float y0 = p.y + r.yMin * s.y, y1 = p.y + r.yMax * s.y;
            return point.x >= Mathf.Min(x0, x1) && point.x <= Mathf.Max(x0, x1)
                && point.y >= Mathf.Min(y0, y1) && point.y <= Mathf.Max(y0, y1);
        }

        // Sibling indices from the root down; roots are ordered by creation (instance ids count down).
        static List<int> HierarchyOrder(Transform t)
        {
            var order = new List<int>();
            for (; t != null; t = t.parent)
                order.Insert(0, t.parent == null ? -t.gameObject.GetInstanceID() : t.GetSiblingIndex());
            return order;
        }

        // Depth-first drawing order: a parent before its children, earlier siblings before later ones.
        static int CompareOrder(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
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
}
