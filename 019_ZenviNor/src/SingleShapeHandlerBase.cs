/// <summary>
/// Casts each node to VersionedRecord3, calls dzox() on its key, then hands the record to
/// ProcessCore; TryProcess accepts every node.
/// </summary>
internal abstract class SingleShapeHandlerBase : ForwardingVisitorBase
{
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        VersionedRecord3 record = (VersionedRecord3)(object)node;
        record.GetKey().dzox();
        this.ProcessCore(record, context);
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return true;
    }

    protected abstract void ProcessCore(VersionedRecord3 record, DeviceContext context);
}
