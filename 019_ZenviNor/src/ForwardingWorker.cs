/// <summary>
/// Adds no members of its own; its constructor hands options and context to WorkerBase unchanged.
/// </summary>
internal sealed class ForwardingWorker : WorkerBase
{
    public ForwardingWorker(WorkerOptions options, WorkerContext context) :
        base(options, context)
    {
    }
}
