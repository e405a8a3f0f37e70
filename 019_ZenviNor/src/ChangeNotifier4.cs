/*
 * Keeps a Changed event whose handler list is updated without locks, and raises it with this
 * instance as sender and empty arguments. Subclasses supply GetSource.
 */
using System;
using System.Threading;

[StringValue]
internal abstract class ChangeNotifier4 : IDataProvider2
{
    private EventHandler changed;

    public abstract PaintType GetSource();

    internal void AddChangedHandler(EventHandler handler)
    {
        EventHandler eventHandler = changed;

        EventHandler eventHandler2;

        // The combined delegate is built from a snapshot and published only if the field still
        // holds that snapshot; otherwise the loop retries with the newer list, so concurrent adds
        // and removes are not lost.
        do
        {
            eventHandler2 = eventHandler;
            EventHandler eventHandler3;
            eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, eventHandler3, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    internal void RemoveChangedHandler(EventHandler handler)
    {
        EventHandler eventHandler = changed;

        EventHandler eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler eventHandler3;
            // Delegate.Remove returns the list unchanged when the handler is not in it, so
            // removing an unknown handler does nothing.
            eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, eventHandler3, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    internal void RaiseChanged()
    {
        // The field is read once, so a concurrent removal cannot null it between the check and the
        // call; with no handlers nothing happens.
        changed?.Invoke(this, EventArgs.Empty);
    }
}
