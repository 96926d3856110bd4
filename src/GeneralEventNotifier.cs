using System;
using UnityEngine;

/// <summary>
/// Raises its object's collisions and its destruction as events.
/// </summary>
public class GeneralEventNotifier : MonoBehaviour
{
    public event EventHandler<EventValue<Collision2D>> EventCollisionEnter2D;

    public event EventHandler EventDestroy;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (EventCollisionEnter2D != null)
            EventCollisionEnter2D(this, new EventValue<Collision2D>(collision));
    }

    void OnDestroy()
    {
        if (EventDestroy != null)
            EventDestroy(this, EventArgs.Empty);
    }
}
