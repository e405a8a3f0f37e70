/*
 * Keeps a multicast change handler that threads can add to or remove from without locks. It raises
 * the handler with empty event args when a source reports a change.
 */
using System;

[Tag]
internal class ChangeNotifier
{
    private EventHandler changed;

    public void AddHandler(EventHandler handler)
    {
        var eventHandler = changed;
        EventHandler original;
        // Retries whenever another thread swapped the delegate between the read and the
        // compare-exchange, so no concurrent add is lost.
        do
        {
            original = eventHandler;
            var value = (EventHandler)Delegate.Combine(original, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref changed, value, original);
        } while (eventHandler != original);
    }

    public void RemoveHandler(EventHandler handler)
    {
        var eventHandler = changed;
        EventHandler original;
        do
        {
            original = eventHandler;
            var value = (EventHandler)Delegate.Remove(original, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref changed, value, original);
        } while (eventHandler != original);
    }

    /// <summary>
    /// The null-conditional invoke reads the field once, so having no handlers means no call is
    /// made.
    /// </summary>
    protected void RaiseChanged() => changed?.Invoke(this, EventArgs.Empty);

    protected virtual void OnSourceChanged(object sender, EventArgs args)
    {
        RaiseChanged();
    }
}
