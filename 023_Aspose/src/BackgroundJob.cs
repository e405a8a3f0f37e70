/*
 * Runs a unit of work that a subclass supplies through Execute, records how it ended, and then
 * notifies subscribers. Run sets the state to in progress, calls Execute, and on success marks the
 * job completed. If Execute throws, Run stores a message, marks the job Faulted, and sets the
 * error kind to MemoryAllocation for out-of-memory and OtherError for anything else. Completed
 * handlers are added and removed with lock-free compare-and-swap loops, and RaiseCompleted calls
 * them with this job as the argument.
 */
using System;
using System.Threading;

internal abstract class BackgroundJob : IJobHandle
{
    private readonly int id;
    private TaskState state;
    private ErrorKind errorKind;
    private Action<IJobHandle> completed;
    private long sequence;
    private string errorMessage = String.Empty;

    protected abstract void Execute();

    protected BackgroundJob(int id)
    {
        this.id = id;
    }

    public event Action<IJobHandle> Completed
    {
        add
        {
            Action<IJobHandle> current = completed;
            Action<IJobHandle> expected;
            do
            {
                expected = current;
                Action<IJobHandle> combined = (Action<IJobHandle>)global::System.Delegate.Combine(expected, value);
                // CompareExchange stores the new delegate only if the field still holds expected;
                // otherwise it returns the newer value and the loop retries from it, so two
                // threads subscribing at once do not drop each other's handler.
                current = Interlocked.CompareExchange(ref completed, combined, expected);
            } while (!ReferenceEquals(current, expected));
        }
        remove
        {
            Action<IJobHandle> current = completed;
            Action<IJobHandle> expected;
            do
            {
                expected = current;
                // When the last handler is removed, the reduced delegate is null, and
                // RaiseCompleted then skips the call.
                Action<IJobHandle> reduced = (Action<IJobHandle>)global::System.Delegate.Remove(expected, value);
                current = Interlocked.CompareExchange(ref completed, reduced, expected);
            } while (!ReferenceEquals(current, expected));
        }
    }

    public long Sequence
    {
        get
        {
            return sequence;
        }
        set
        {
            sequence = value;
        }
    }

    public int Id
    {
        get
        {
            return id;
        }
    }

    public TaskState State
    {
        get
        {
            return state;
        }
    }

    public ErrorKind ErrorKind
    {
        get
        {
            return errorKind;
        }

        set
        {
            // Assigning any error kind also forces the state to Faulted, even after Run has set it
            // to completed.
            state = TaskState.Faulted;
            errorKind = value;
        }
    }

    public string ErrorMessage
    {
        get
        {
            return errorMessage;
        }

        set
        {
            errorMessage = value;
        }
    }

    public void Run()
    {
        state = TaskState.in_progress;
        try
        {
            Execute();
            state = TaskState.completed;
        }
        catch (OutOfMemoryException ex)
        {
            // When there is an inner exception, the format resource receives both the outer and
            // the inner message; otherwise the outer message is stored alone.
            errorMessage = (ex.InnerException != null) ? String.Format(ResourceStrings.GetString(-1405838812), ex.Message, ex.InnerException.Message) : ex.Message;
            state = TaskState.Faulted;
            errorKind = ErrorKind.MemoryAllocation;
        }
        catch (global::System.Exception ex)
        {
            errorMessage = (ex.InnerException != null) ? String.Format(ResourceStrings.GetString(-1405838812), ex.Message, ex.InnerException.Message) : ex.Message;
            state = TaskState.Faulted;
            errorKind = ErrorKind.OtherError;
        }
        // Reached after success and after either catch, so subscribers are told about every
        // outcome of Execute.
        RaiseCompleted();
    }

    protected void RaiseCompleted()
    {
        // Reading the field once into a local means a concurrent remove cannot null it between the
        // check and the call.
        Action<IJobHandle> handler = completed;
        if (handler != null)
        {
            handler(this);
        }
    }
}
