/*
 * Get finds or adds an object's single listener. Callers assign onDown and onUp, each called with
 * that object, and a handler that is unset is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands pointer down and up on its object to onDown and onUp.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    /// <summary>
    /// Because the component is reused, assigning onDown again replaces the earlier handler.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
