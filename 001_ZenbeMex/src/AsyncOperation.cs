/*
 * Runs work as a task: a subclass supplies StartTask, and Start stores the Task it returns. Two
 * opaque objects given at construction can be read back through GetPrimary and GetSecondary.
 * IsCompleted and IsRunning read the stored task's Status, so they need Start to have run. Before
 * that, GetTask returns null and reading Status throws.
 */
using System.Threading.Tasks;

internal abstract class AsyncOperation
{
    private readonly object mContext;
    private readonly object mState;
    private System.Threading.Tasks.Task mTask;

    protected abstract System.Threading.Tasks.Task StartTask();

    protected AsyncOperation(object context, object state)
    {
        mContext = context;
        mState = state;
    }


    internal object GetPrimary()
    {
        return mContext;
    }


    internal object GetSecondary()
    {
        return mState;
    }


    internal System.Threading.Tasks.Task GetTask()
    {
        return mTask;
    }


    private void SetTask(System.Threading.Tasks.Task se)
    {
        mTask = se;
    }


    internal bool IsCompleted()
    {
        // Faulted and Canceled also count as completed, so true does not mean the work succeeded.
        switch (GetTask().Status)
        {
            case System.Threading.Tasks.TaskStatus.RanToCompletion:
            case System.Threading.Tasks.TaskStatus.Faulted:
            case System.Threading.Tasks.TaskStatus.Canceled:
                return true;
            default:
                return false;
        }
    }


    internal bool IsRunning()
    {
        // Any status outside these five, including the three completed states, gives false.
        switch (GetTask().Status)
        {
            case System.Threading.Tasks.TaskStatus.Created:
            case System.Threading.Tasks.TaskStatus.Running:
            case System.Threading.Tasks.TaskStatus.WaitingForActivation:
            case System.Threading.Tasks.TaskStatus.WaitingForChildrenToComplete:
            case System.Threading.Tasks.TaskStatus.WaitingToRun:
                return true;
            default:
                return false;
        }
    }


    internal void Start()
    {
        SetTask(StartTask());
    }
}
