/*
 * Base for items that carry a changed event. Handlers are added and removed without locks, and
 * RaiseChanged calls the current handler list with this item as sender.
 */
using System;

[Label]
abstract class ObservableItem : IPolicyProvider
{
    private EventHandler _changed;

    public abstract FillKind GetPolicy();

    protected ObservableItem()
    {
    }

    internal void AddHandler(EventHandler handler)
    {
        EventHandler temp = _changed;
        EventHandler current;
        do
        {
            current = temp;
            EventHandler next = (EventHandler)System.Delegate.Combine(current, handler);
            // If another thread replaced the list between the read and this swap, CompareExchange
            // returns that newer list and the loop retries on it, so no concurrent add or remove
            // is lost.
            temp = System.Threading.Interlocked.CompareExchange(ref _changed, next, current);
        }
        while (temp != current);
    }

    internal void RemoveHandler(EventHandler handler)
    {
        EventHandler actual = _changed;
        EventHandler flags;
        do
        {
            flags = actual;
            EventHandler results = (EventHandler)System.Delegate.Remove(flags, handler);
            actual = System.Threading.Interlocked.CompareExchange(ref _changed, results, flags);
        }
        while (actual != flags);
    }

    internal void RaiseChanged()
    {
        // Reading into a local first means a handler removed on another thread after the null
        // check cannot leave a null delegate to call.
        EventHandler raise = _changed;
        if (raise != null)
        {
            raise(this, EventArgs.Empty);
        }
    }
}
