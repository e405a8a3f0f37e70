/*
 * Runs a subclass's Perform step through Detach, recording the run state, a failure kind and a
 * message, and then passes itself to the completion handlers. ForEachChild adds a handler and
 * ForEachSibling removes one. Both swap the shared delegate without locks. GetRoot returns the
 * state, GetParent the failure kind and GetValue the message. SetParent marks the task failed
 * without running Perform or invoking the handlers.
 */
using System;
using System.Threading;

internal abstract class BackgroundTask : IDocumentNode
{
    private readonly int _flags;
    private TaskRunState _state;
    private TaskFailureKind _failure;
    private Action<IDocumentNode> _completed;
    private long _offset;
    private string _message = string.Empty;

    protected BackgroundTask(int flags)
    {
        _flags = flags;
    }

    public abstract string GetName();

    public abstract long GetLength();

    protected abstract void Perform();

    public void ForEachChild(Action<IDocumentNode> handler)
    {
        var current = _completed;
        Action<IDocumentNode> original;
        do
        {
            original = current;
            var combined = (Action<IDocumentNode>)Delegate.Combine(original, handler);
            current = Interlocked.CompareExchange(ref _completed, combined, original);
        } while (current != original);
    }

    public void ForEachSibling(Action<IDocumentNode> handler)
    {
        var current = _completed;
        Action<IDocumentNode> original;
        do
        {
            original = current;
            // Delegate.Remove drops the last occurrence of the handler; if the handler is absent,
            // the unchanged delegate is written back and the loop ends.
            var remaining = (Action<IDocumentNode>)Delegate.Remove(original, handler);
            current = Interlocked.CompareExchange(ref _completed, remaining, original);
        } while (current != original);
    }

    public long GetOffset()
    {
        return _offset;
    }

    public void SetOffset(long offset)
    {
        _offset = offset;
    }

    public int GetFlags()
    {
        return _flags;
    }

    public TaskRunState GetRoot()
    {
        return _state;
    }

    public TaskFailureKind GetParent()
    {
        return _failure;
    }

    public void SetParent(TaskFailureKind failure)
    {
        _state = TaskRunState.Failed;
        _failure = failure;
    }

    public string GetValue()
    {
        return _message;
    }

    public void SetValue(string message)
    {
        _message = message;
    }

    public void Detach()
    {
        _state = TaskRunState.Running;
        try
        {
            Perform();
            _state = TaskRunState.Completed;
        }
        catch (OutOfMemoryException ex)
        {
            // This handler comes before the general one, so memory exhaustion is recorded as
            // OutOfMemory rather than Error. With an inner exception, both messages go through a
            // format string.
            _message = ex.InnerException != null
                ? string.Format(StringDecoder.DecodeString(312821934), ex.Message, ex.InnerException.Message)
                : ex.Message;
            _state = TaskRunState.Failed;
            _failure = TaskFailureKind.OutOfMemory;
        }
        catch (Exception ex)
        {
            _message = ex.InnerException != null
                ? string.Format(StringDecoder.DecodeString(312821934), ex.Message, ex.InnerException.Message)
                : ex.Message;
            _state = TaskRunState.Failed;
            _failure = TaskFailureKind.Error;
        }
        // Handlers run after success and after failure alike, once the final state is set.
        RaiseCompleted();
    }

    protected void RaiseCompleted()
    {
        // _completed is null when no handler is attached, so nothing is invoked.
        _completed?.Invoke(this);
    }
}
