/*
 * Stores four integer coordinates and a Changed handler list. The setters do not raise Changed; a
 * caller must call `RaiseChanged` explicitly. Subscriptions are updated without locks.
 */
using System;
using System.Threading;

internal sealed class StateNotifier
{
    int _left;
    int _top;
    int _right;
    int _bottom;
    EventHandler _changed;

    public StateNotifier()
    {
    }

    public void AddChanged(EventHandler handler)
    {
        EventHandler previous;
        EventHandler current = _changed;
        do
        {
            previous = current;
            // `CompareExchange` stores the combined delegate only if the field still holds
            // `previous`. Otherwise the loop retries with the value another thread just stored, so
            // no concurrent subscription is lost.
            current = Interlocked.CompareExchange(ref _changed, (EventHandler)Delegate.Combine(previous, handler), previous);
        } while (current != previous);
    }

    public void RemoveChanged(EventHandler handler)
    {
        EventHandler previous;
        EventHandler current = _changed;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _changed, (EventHandler)Delegate.Remove(previous, handler), previous);
        } while (current != previous);
    }

    public int GetLeft()
    {
        return _left;
    }

    public void SetLeft(int value)
    {
        _left = value;
    }

    public int GetTop()
    {
        return _top;
    }

    public void SetTop(int value)
    {
        _top = value;
    }

    public int GetRight()
    {
        return _right;
    }

    public void SetRight(int value)
    {
        _right = value;
    }

    public int GetBottom()
    {
        return _bottom;
    }

    public void SetBottom(int value)
    {
        _bottom = value;
    }

    public void RaiseChanged()
    {
        // Copying the field to a local first means a concurrent removal cannot turn it null
        // between the check and the call.
        EventHandler handler = _changed;
        if (handler != null)
            handler(this, new EventArgs());
    }
}
