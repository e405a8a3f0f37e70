/// <summary>
/// A GlyphBase list that tells subscribers about changes made through AddEntry, RemoveEntry and
/// ClearEntries. Each kind of change has its own handler list, filled by code that reaches the
/// internal fields. The inherited Add, Remove and Clear still work but notify nobody.
/// </summary>
internal sealed class NotifyingEntryList : System.Collections.Generic.List<GlyphBase>
{
    internal System.Collections.Generic.List<IInvalidatable> addedHandlers;
    internal System.Collections.Generic.List<IEventSink> removedHandlers;
    internal System.Collections.Generic.List<IObjectReceiver> clearedHandlers;

    internal NotifyingEntryList()
    {
        addedHandlers = new System.Collections.Generic.List<IInvalidatable>();
        removedHandlers = new System.Collections.Generic.List<IEventSink>();
        clearedHandlers = new System.Collections.Generic.List<IObjectReceiver>();
    }

    public void AddEntry(GlyphBase entry)
    {
        Add(entry);
        // Notification follows the add, so handlers already see the entry in the list.
        RaiseAdded(entry);
    }

    public bool RemoveEntry(GlyphBase entry)
    {
        // Handlers are told only when an entry was actually removed.
        if (Remove(entry))
        {
            RaiseRemoved(entry);
            return true;
        }

        return false;
    }

    public void ClearEntries()
    {
        Clear();
        // Cleared handlers receive just the list, with no per-entry details.
        RaiseCleared();
    }

    public bool ContainsEntry(GlyphBase entry)
    {
        foreach (GlyphBase item in this)
        {
            if (item.Equals((object)entry))
            {
                return true;
            }
        }

        return false;
    }

    public new GlyphBase this[int index]
    {
        get
        {
            return base[index];
        }
    }

    private void RaiseAdded(GlyphBase entry)
    {
        if (addedHandlers != null && addedHandlers.Count != 0)
        {
            // Handlers run in registration order with a fresh ChangeArgs each; changing the
            // handler list from inside a handler makes the foreach throw.
            foreach (IInvalidatable handler in addedHandlers)
            {
                handler.Invalidate(this, new ChangeArgs(entry));
            }
        }
    }

    private void RaiseRemoved(GlyphBase entry)
    {
        if (removedHandlers != null && removedHandlers.Count != 0)
        {
            foreach (IEventSink handler in removedHandlers)
            {
                handler.OnEvent(this, new ChangeArgs(entry));
            }
        }
    }

    private void RaiseCleared()
    {
        if (clearedHandlers != null && clearedHandlers.Count != 0)
        {
            foreach (IObjectReceiver handler in clearedHandlers)
            {
                handler.Receive(this);
            }
        }
    }
}
