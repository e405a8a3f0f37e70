/*
 * Runs work supplied by a subclass's Execute and records the outcome for completion listeners. Run
 * sets the state to Initiated, then to Done once Execute returns. If Execute throws, Run stores a
 * message, the Failed state and an error kind instead, and either way it then invokes the
 * completion handlers with this object. Handlers are added and removed through compare-and-swap
 * loops on one delegate field, so concurrent subscribers do not overwrite each other.
 */
using System;

internal abstract class BackgroundOperation : IVisitable
{
    private OperationState state;
    private ErrorKind2 errorKind;
    private string errorMessage = string.Empty;
    private readonly int handlerId;
    private Action<IVisitable> completed;

    protected BackgroundOperation(int a)
    {
        this.handlerId = a;
    }

    private long requestId;

    public long GetRequestId()
    {
        return requestId;
    }

    public void SetValue(long a)
    {
        requestId = a;
    }

    public void SetValue(Action<IVisitable> a)
    {
        // The loop retries whenever another thread swapped the delegate between the read and the
        // exchange, so two racing adds both survive.
        Action<IVisitable> x, y;
        do
        {
            y = completed;
            x = (Action<IVisitable>)Delegate.Combine(y, a);
        } while (ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref completed, x, y), y) == false);
    }

    /// <summary>
    /// Despite its name, this unsubscribes a handler with the same retry loop.
    /// </summary>
    public void Traverse(Action<IVisitable> a)
    {
        Action<IVisitable> x, y;
        do
        {
            y = completed;
            x = (Action<IVisitable>)Delegate.Remove(y, a);
        } while (ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref completed, x, y), y) == false);
    }

    public int GetHandlerId()
    {
        return handlerId;
    }

    public ErrorKind2 GetErrorKind()
    {
        return errorKind;
    }

    public void SetValue(ErrorKind2 a)
    {
        // Setting an error kind also forces the state to Failed, but the current message is kept.
        state = OperationState.Failed;
        errorKind = a;
    }

    public string GetErrorMessage()
    {
        return errorMessage;
    }

    public void SetValue(string a)
    {
        errorMessage = a;
    }

    public OperationState GetState()
    {
        return state;
    }

    protected abstract void Execute();

    public void Run()
    {
        state = OperationState.Initiated;
        try
        {
            Execute();
            state = OperationState.Done;
        }
        catch (OutOfMemoryException ex)
        {
            // Out-of-memory failures get their own error kind. With an inner exception, both
            // messages are merged through a string-table format; otherwise only the outer message
            // is kept.
            errorMessage = ex.InnerException != null
                ? string.Format(StringTable.DecodeString(2109730185), ex.Message, ex.InnerException.Message)
                : ex.Message;
            state = OperationState.Failed;
            errorKind = ErrorKind2.OutOfMemoryError;
        }
        catch (Exception e)
        {
            errorMessage = e.InnerException != null
                ? string.Format(StringTable.DecodeString(2109730185), e.Message, e.InnerException.Message)
                : e.Message;
            state = OperationState.Failed;
            errorKind = ErrorKind2.ObsoleteOrInvalidGarmenixDefinition;
        }

        RaiseCompleted();
    }

    protected void RaiseCompleted()
    {
        Action<IVisitable> handler = completed;
        if (handler != null)
        {
            handler(this);
        }
    }
}
