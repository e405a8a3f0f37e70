/*
 * Abstract base for fill descriptions that keeps a change notification which callers can subscribe
 * to and raise, while subclasses supply only the fill kind.
 */
using System;

[TagAttribute]
internal abstract class FillDescriptor : IFillable
{
    // Events
    private EventHandler changed;

    // Properties
    public abstract FillKind FillType { get; }

    // Methods
    internal void AddChangeHandler(EventHandler value)
    {
        // Lock-free add: combine with a snapshot and publish only if the field still holds that
        // snapshot. If another thread replaced it first, retry with the value that thread stored.
        EventHandler expected;
        EventHandler current = changed;
        do
        {
            expected = current;
            EventHandler combined = (EventHandler)System.Delegate.Combine(expected, value);
            current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, combined, expected);
        } while ((object)current != (object)expected);
    }

    internal void RemoveChangeHandler(EventHandler value)
    {
        EventHandler expected;
        EventHandler current = changed;
        do
        {
            expected = current;
            EventHandler remaining = (EventHandler)System.Delegate.Remove(expected, value);
            current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, remaining, expected);
        } while ((object)current != (object)expected);
    }

    internal void RaiseChanged()
    {
        // Copying the field to a local means a concurrent removal between the null check and the
        // call cannot leave a null to invoke.
        EventHandler handler = this.changed;
        if (handler != null)
            handler(this, EventArgs.Empty);
    }
}
