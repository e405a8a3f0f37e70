/// <summary>
/// Keeps a duplicate-free list of NestingTracker listeners and lets subclasses broadcast to all of
/// them through the protected Notify methods. Each Notify method calls one tracker method on every
/// listener in list order. Raise rejects a null source and passes it to the subclass's Dispatch,
/// which chooses what to send. The list is created on the first add and set to null when the last
/// listener is removed, so every broadcast checks it for null. The enabled flag is only stored and
/// read here.
/// </summary>
internal abstract class ListenerHost
{
    private bool enabled;

    private System.Collections.ArrayList listeners;

    protected abstract void Dispatch(TextSource2 source);

    protected ListenerHost(params NestingTracker[] trackers)
    {
        // A null array adds nothing, but a null element inside the array makes AddListener throw.
        if (trackers != null)
        {
            for (int index = 0, count = trackers.Length; index < count; index++)
            {
                this.AddListener(trackers[index]);
            }
        }
    }

    internal bool IsEnabled()
    {
        return this.enabled;
    }

    internal void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    internal void AddListener(NestingTracker tracker)
    {
        if (tracker == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773840));
        }

        if (this.listeners == null)
        {
            this.listeners = new System.Collections.ArrayList();
        }

        // Adding a tracker that is already present is ignored, so each tracker is notified once
        // per broadcast.
        if (!this.listeners.Contains(tracker))
        {
            this.listeners.Add(tracker);
        }
    }

    internal void RemoveListener(NestingTracker tracker)
    {
        if (tracker == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773883));
        }

        if (this.listeners != null)
        {
            if (this.listeners.Contains(tracker))
            {
                this.listeners.Remove(tracker);
            }

            // Set back to null when empty so broadcasts skip the loop; a later add recreates the
            // list.
            if (this.listeners.Count == 0)
            {
                this.listeners = null;
            }
        }
    }

    internal void Raise(TextSource2 source)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773874));
        }

        this.Dispatch(source);
    }

    protected void NotifyOpening()
    {
        if (this.listeners != null)
        {
            // ArrayList enumeration throws if the list changes, so a tracker must not add or
            // remove listeners from inside a notification.
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.ResetNesting();
            }
        }
    }

    protected void NotifyClosing()
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.Enter();
            }
        }
    }

    protected void NotifyInputChanged(VersionedName item)
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.NotifyItem(item);
            }
        }
    }

    protected void NotifyRangeChanged(NodeArgs args)
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.NotifyNode(args);
            }
        }
    }

    protected void NotifyRefresh()
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.Leave();
            }
        }
    }

    protected void NotifyLayoutChanged()
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.Finish();
            }
        }
    }

    protected void NotifyDataChanged(ChangeArgs args)
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.NotifyEvent(args);
            }
        }
    }

    protected void NotifyDisposing()
    {
        if (this.listeners != null)
        {
            foreach (NestingTracker tracker in this.listeners)
            {
                tracker.Terminate();
            }
        }
    }
}
