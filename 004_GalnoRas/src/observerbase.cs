/*
 * Keeps observers that NotifyAll closes in list order.
 */
using System.Collections.Generic;

internal abstract class ObserverBase
{
    public abstract TransformMatrix GetDescriptor();

    [Index(0)]
    private readonly List<ILifecycle> _observers = new List<ILifecycle>();

    protected ObserverBase()
    {
    }

    protected void NotifyAll()
    {
        foreach (ILifecycle observer in _observers)
        {
            observer.Close();
        }
    }

    public IList<ILifecycle> GetObservers()
    {
        // Returns the live list, not a copy, so callers adding observers change what NotifyAll
        // closes.
        return _observers;
    }
}
