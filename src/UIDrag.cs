/*
 * Forwards the four drag-and-drop pointer callbacks to serializable UnityEvents that carry the
 * PointerEventData, so listeners can be wired in the inspector or in code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIDrag : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IDropHandler {

    public UIDragEvent onBeginDrag = new UIDragEvent();
    public UIDragEvent onDrag = new UIDragEvent();
    public UIDragEvent onDrop = new UIDragEvent();
    public UIDragEvent onEndDrag = new UIDragEvent();

    [System.Serializable]
    public class UIDragEvent : UnityEvent<PointerEventData> {

    }

  
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag.Invoke(eventData);
        }
      
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag.Invoke(eventData);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (onDrop != null)
        {
            onDrop.Invoke(eventData);
        }
    }

    /// <summary>
    /// Implemented explicitly, so it is reachable only through IEndDragHandler, which is how the
    /// event system calls it.
    /// </summary>
    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag !=null)
        {
            onEndDrag.Invoke(eventData);
        }
     
    }
}
