using System.Threading.Tasks;

/// <summary>
/// Connects two tasks.
/// </summary>
internal sealed class ChainedFlushTask : ProcessTask
{
    /// <summary>
    /// The previous task.
    /// </summary>
    private readonly ProcessTask previous;

    /// <summary>
    /// The source.
    /// </summary>
    private readonly Shape2 source;

    /// <summary>
    /// The target.
    /// </summary>
    private readonly Shape2 target;

    /// <summary>
    /// Initializes a new instance of the ChainedFlushTask class.
    /// </summary>
    /// <param name="d">The pre-existing task, if any, from which this task will continue.</param>
    /// <param name="e">The source whose connection is copied.</param>
    /// <param name="x">The target that receives the connection.</param>
    internal ChainedFlushTask(ProcessTask d, Shape2 e, Shape2 x) : base(e, x)
    {
        previous = d;

        source = e;

        target = x;
    }

    /// <summary>
    /// Executes the task.
    /// </summary>
    protected override Task ExecuteAsync()
    {
        // With no prior task, or one already done, the connection is copied at once and a
        // completed task is returned.
        if (previous == null || previous.IsCompleted())
        {
            Connect();

            return System.Threading.Tasks.Task.CompletedTask;
        }

        // Otherwise the copy runs after the prior task, even if that task faulted or was
        // cancelled, since no continuation options are given.
        return previous.GetTask().ContinueWith(Connect);
    }

    /// <summary>
    /// Copies the source connection to the target.
    /// </summary>
    private void Connect()
    {
        target.SetConnection(source.GetConnection());
    }

    /// <summary>
    /// Copies the source connection to the target.
    /// </summary>
    /// <param name="d">The task.</param>
    private void Connect(Task d)
    {
        // This overload ignores the task so that it fits the ContinueWith signature.
        Connect();
    }
}
