/// <summary>
/// A list of EquatableKey that notifies three separate observer lists about additions, removals and
/// clears. Only AddItem, RemoveItem and ClearItems notify; the inherited List methods such as Add,
/// Remove or Clear change the list silently. Each notifying method makes the change first, then
/// calls each observer in list order, passing this list.
/// </summary>
internal sealed class ObservableItemList : System.Collections.Generic.List<EquatableKey>
{
    /// <summary>
    /// These fields are internal and assignable. The raise methods check for null, so setting a
    /// list to null turns that notification off.
    /// </summary>
    internal System.Collections.Generic.List<IEventListener> addObservers;
    internal System.Collections.Generic.List<IEventRaiser> removeObservers;
    internal System.Collections.Generic.List<IReceiver> clearObservers;

    internal ObservableItemList()
    {
        this.addObservers = new System.Collections.Generic.List<IEventListener>();
        this.removeObservers = new System.Collections.Generic.List<IEventRaiser>();
        this.clearObservers = new System.Collections.Generic.List<IReceiver>();
    }

    public void AddItem(EquatableKey item)
    {
        this.Add(item);
        this.RaiseAdded(item);
    }

    public bool RemoveItem(EquatableKey item)
    {
        // Observers are notified only when an element was actually removed. List.Remove takes the
        // first equal element, so with duplicates one call removes only one.
        if (this.Remove(item))
        {
            this.RaiseRemoved(item);
            return true;
        }
        return false;
    }

    public void ClearItems()
    {
        // Observers receive only the list, which is already empty, and not the removed items.
        this.Clear();
        this.RaiseCleared();
    }

    public bool ContainsItem(EquatableKey item)
    {
        foreach (EquatableKey other in this)
        {
            // Each stored element's Equals(object) is called with the searched item, rather than
            // using List.Contains.
            if (other.Equals((object)item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hides the inherited indexer with a get-only one. The base setter is still reachable through
    /// a List&lt;EquatableKey&gt; reference.
    /// </summary>
    new public EquatableKey this[int index]
    {
        get
        {
            return base[index];
        }
    }

    private void RaiseAdded(EquatableKey item)
    {
        if (this.addObservers != null && this.addObservers.Count != 0)
        {
            foreach (IEventListener listener in this.addObservers)
            {
                // A new PayloadEventArgs is created for each listener, so listeners never share an
                // args instance.
                listener.OnEvent(this, new PayloadEventArgs(item));
            }
        }
    }

    private void RaiseRemoved(EquatableKey item)
    {
        if (this.removeObservers != null && this.removeObservers.Count != 0)
        {
            foreach (IEventRaiser raiser in this.removeObservers)
            {
                raiser.Raise(this, new PayloadEventArgs(item));
            }
        }
    }

    private void RaiseCleared()
    {
        if (this.clearObservers != null && this.clearObservers.Count != 0)
        {
            foreach (IReceiver receiver in this.clearObservers)
            {
                receiver.Receive(this);
            }
        }
    }
}
