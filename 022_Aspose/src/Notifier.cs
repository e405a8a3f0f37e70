/// <summary>
/// A FontFactory subtype holding an event source, a lock object and a list of ParameterizedFactory,
/// with a nested batch type wrapping a list of ProcessingBase items.
/// </summary>
internal sealed class Notifier: FontFactory
{
    private EventSourceBase eventSource;
    private readonly object syncRoot;
    private System.Collections.Generic.List<ParameterizedFactory> factories;
    public Notifier()
    {
        this.syncRoot = new object();
        this.factories = new System.Collections.Generic.List<ParameterizedFactory>();
    }
    private sealed class ItemBatch
    {
        public System.Collections.Generic.List<ProcessingBase> items;
        public ItemBatch()
        {
        }
    }
}
