/// <summary>
/// Applies the record's handle as the device context's region; a record that is not a ResourceRef2
/// makes the cast throw.
/// </summary>
internal sealed class LabelPainter : ForwardingHandler
{
    protected override void Process(FileCacheKey record, DeviceContext context)
    {
        ResourceRef2 resource = (ResourceRef2)record;
        context.SetRegion(resource.GetHandle());
    }
}
