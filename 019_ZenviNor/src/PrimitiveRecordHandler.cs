/// <summary>
/// Moves the page transform's origin to the point cbcc returns for the wrapped inner object,
/// keeping the transform's size, then recomputes the mapping transform. A key that is not
/// ObjectWrapper4 throws on the cast.
/// </summary>
internal sealed class PrimitiveRecordHandler : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        ObjectWrapper4 wrapper = (ObjectWrapper4)key;
        DeviceContext target = context;
        IntPoint origin = wrapper.GetInner().cbcc();
        IntRectangle pageTransform = context.GetPageTransform();
        target.SetPageTransform(new IntRectangle(origin, pageTransform.GetSize()));
        context.UpdateMappingTransform();
    }
}
