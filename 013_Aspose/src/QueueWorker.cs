/// <summary>
/// Loops while the target is ready. When an item is pending, it takes the item, runs Step through
/// the WorkerLoop cast and sets signal; Step then runs again on every pass.
/// </summary>
internal sealed class QueueWorker : WorkerBase
{
    public QueueWorker( int index, SourceStream source, IDimensionable target, ConfigBase options, BlockRegion region ) : base( index, source, target, options, region )
    {
    }
    protected override void ProcessQueue()
    {
        while (GetTarget().IsReady())
        {
            if ( GetTarget().HasPendingItem() )
            {
                GetTarget().TakeItem();
                ((WorkerLoop)this).Step();
                signal.Set();
            }
            this.Step();
        }
    }
}
