/// <summary>
/// Process writes nothing itself; it enqueues the region together with the row writer given at
/// construction.
/// </summary>
internal sealed class QueuedProcessor : IProcessor2
{
    private readonly IQueueWriter queue;
    private readonly IRowWriter writer;
    public QueuedProcessor(IQueueWriter queue, IRowWriter writer)
    {
        this.queue = queue;
        this.writer = writer;
    }
    public void Process(BlockRegion region)
    {
        this.queue.Enqueue(region, this.writer);
    }
}
