using System;

/// <summary>
/// Event data that carries one value.
/// </summary>
public class EventValue<T> : EventArgs
{
    public T value;

    public EventValue(T value)
    {
        this.value = value;
    }
}
