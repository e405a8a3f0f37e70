/*
 * Runs a subclass's work through Refresh and tracks its status, failure kind and label, then
 * notifies subscribers when the run ends. Refresh sets Building, calls the abstract Execute and
 * then sets Ready. If Execute throws, it stores the exception message as the label and marks the
 * task Failed with an out-of-memory or fatal kind. Either way it then invokes the stateChanged
 * callback with the task itself. Subscriptions change without locks, while version and label are
 * plain fields set by their setters.
 */
using System;
using System.Threading;

internal abstract class BackgroundTask : IEventSource
{
    private readonly int priority;
    private TaskStatus status;
    private TaskErrorKind errorKind;
    private Action<IEventSource> stateChanged;
    private long version;
    private string label = string.Empty;

    protected BackgroundTask(int priority)
    {
        this.priority = priority;
    }

    public abstract string GetTitle();

    public abstract long GetTimestamp();

    protected abstract void Execute();

    /// <summary>
    /// Adds the handler in a compare-and-swap loop. The combined delegate is stored only if
    /// stateChanged still holds the value it was built from; otherwise the loop retries with the
    /// newer value, so concurrent subscribers do not overwrite each other.
    /// </summary>
    public void Subscribe(Action<IEventSource> value)
    {
        Action<IEventSource> prev = stateChanged;
        Action<IEventSource> curr;
        do
        {
            curr = prev;
            Action<IEventSource> val = (Action<IEventSource>)Delegate.Combine(curr, value);
            prev = Interlocked.CompareExchange(ref stateChanged, val, curr);
        }
        while (prev != curr);
    }

    /// <summary>
    /// Uses the same retry loop as Subscribe but with Delegate.Remove, so removing a handler that
    /// was never added leaves the invocation list as it was.
    /// </summary>
    public void Unsubscribe(Action<IEventSource> value)
    {
        Action<IEventSource> prev = stateChanged;
        Action<IEventSource> curr;
        do
        {
            curr = prev;
            Action<IEventSource> val = (Action<IEventSource>)Delegate.Remove(curr, value);
            prev = Interlocked.CompareExchange(ref stateChanged, val, curr);
        }
        while (prev != curr);
    }

    public long GetVersion()
    {
        return version;
    }

    public void SetVersion(long value)
    {
        version = value;
    }

    public int GetPriority()
    {
        return priority;
    }

    public TaskStatus GetSource()
    {
        return status;
    }

    public TaskErrorKind GetHandler()
    {
        return errorKind;
    }

    /// <summary>
    /// Storing a failure kind also forces the status to Failed, whatever it was before.
    /// </summary>
    public void SetHandler(TaskErrorKind value)
    {
        status = TaskStatus.Failed;
        errorKind = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public void Refresh()
    {
        status = TaskStatus.Building;

        try
        {
            Execute();

            status = TaskStatus.Ready;
        }
        catch (OutOfMemoryException ex)
        {
            // With an inner exception, both messages are joined through a string-table format;
            // otherwise the outer message alone becomes the label.
            label = ex.InnerException != null ? string.Format(StringTable.GetString(1522535706), ex.Message, ex.InnerException.Message) : ex.Message;
            status = TaskStatus.Failed;
            errorKind = TaskErrorKind.OutOfMemory;
        }
        catch (Exception ex)
        {
            label = ex.InnerException != null ? string.Format(StringTable.GetString(1522535706), ex.Message, ex.InnerException.Message) : ex.Message;
            status = TaskStatus.Failed;
            errorKind = TaskErrorKind.Fatal;
        }

        // This is reached after success and after any caught exception, so subscribers hear of
        // every run. An exception thrown by a handler reaches the caller of Refresh.
        RaiseCompleted();
    }

    protected void RaiseCompleted()
    {
        // The field is read once, so a concurrent Unsubscribe cannot clear it between the null
        // check and the call.
        Action<IEventSource> handler = stateChanged;
        if (handler != null)
        {
            handler(this);
        }
    }
}
