/*
 * Holds the current index operation behind a lock, plus two handler chains that are updated
 * without locking. TryInitialize replaces the operation only when the current one reports no
 * conflict, then raises the completed handlers or, depending on pause and resume support, the
 * error handlers with the conflict location. IsFree and Release form a pair: IsFree enters the
 * lock and leaves it held, and Release, on the same thread, optionally replaces the operation and
 * exits the lock.
 */
using GalnoRas.Search.Common;
using System;
using System.Threading;

internal sealed class SynchronizedStateHolder
{
    /// <summary>
    /// A ReleaseLockJob is the operation in place before any TryInitialize or Release replaces it.
    /// </summary>
    private IndexOperation model = new ReleaseLockJob();

    private ItemEventHandler<string> onOfflineModificationDetect;
    private ActionHandler onFileChange;

    /// <summary>
    /// Each add or remove rebuilds the delegate chain from a snapshot and retries when another
    /// thread changed the field in between, so concurrent updates are not lost.
    /// </summary>
    public void AddErrorHandler(ItemEventHandler<string> value)
    {
        ItemEventHandler<string> originalValue, currentValue;
        do
        {
            originalValue = onOfflineModificationDetect;
            ItemEventHandler<string> newValue = (ItemEventHandler<string>)Delegate.Combine(originalValue, value);
            currentValue = Interlocked.CompareExchange(ref onOfflineModificationDetect, newValue, originalValue);
        }
        while (currentValue != originalValue);
    }

    public void RemoveErrorHandler(ItemEventHandler<string> value)
    {
        ItemEventHandler<string> originalValue, currentValue;
        do
        {
            originalValue = onOfflineModificationDetect;
            ItemEventHandler<string> newValue = (ItemEventHandler<string>)Delegate.Remove(originalValue, value);
            currentValue = Interlocked.CompareExchange(ref onOfflineModificationDetect, newValue, originalValue);
        }
        while (currentValue != originalValue);
    }

    public void AddCompletedHandler(ActionHandler value)
    {
        ActionHandler originalValue, currentValue;
        do
        {
            originalValue = onFileChange;
            ActionHandler newValue = (ActionHandler)Delegate.Combine(originalValue, value);
            currentValue = Interlocked.CompareExchange(ref onFileChange, newValue, originalValue);
        }
        while (currentValue != originalValue);
    }

    public void RemoveCompletedHandler(ActionHandler value)
    {
        ActionHandler originalValue, currentValue;
        do
        {
            originalValue = onFileChange;
            ActionHandler newValue = (ActionHandler)Delegate.Remove(originalValue, value);
            currentValue = Interlocked.CompareExchange(ref onFileChange, newValue, originalValue);
        }
        while (currentValue != originalValue);
    }

    private readonly object padlock = new object();

    public IndexStatus GetStatus()
    {
        lock (padlock)
            return model.GetStatus();
    }

    public bool IsAvailable()
    {
        lock (padlock)
            return model.CanCancel();
    }

    public bool HasPending()
    {
        lock (padlock)
            return model.CanStop();
    }

    /// <summary>
    /// The conflict check and swap happen under the lock, but handlers run after it is released, so
    /// a handler can call back into this holder without blocking.
    /// </summary>
    public bool TryInitialize(IndexOperation value)
    {
        string location;
        bool canPause = true;

        lock (padlock)
        {
            location = model.CheckConflict(value);
            if (null == location)
                model = value;
            else
                canPause = model.CanPause();
        }

        if (null == location)
        {
            // The handler is copied to a local so a concurrent removal between the null check and
            // the call cannot leave it null.
            ActionHandler completedHandler = onFileChange;
            if (null != completedHandler)
                completedHandler();

            return true;
        }

        // The error handlers are raised only when the running operation cannot pause or the new
        // one cannot resume; when both can, the call returns false without raising them.
        if (!canPause || !value.CanResume())
        {
            ItemEventHandler<string> errorHandler = onOfflineModificationDetect;
            if (null != errorHandler)
                errorHandler(location);
        }
        return false;
    }

    /// <summary>
    /// The lock is still held on return, whatever the result, so every call must be followed by
    /// Release on the same thread.
    /// </summary>
    public bool IsFree(IndexOperation value)
    {
        Monitor.Enter(padlock);
        return model.CheckConflict(value) == null;
    }

    /// <summary>
    /// Release must follow IsFree on the same thread, since Monitor.Exit throws if this thread does
    /// not hold the lock; the operation is replaced while the lock is still held.
    /// </summary>
    public void Release(IndexOperation value, bool replaceModel)
    {
        if (replaceModel)
            model = value;
        Monitor.Exit(padlock);
    }
}
