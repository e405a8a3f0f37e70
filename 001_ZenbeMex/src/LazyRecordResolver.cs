/*
 * Resolves each page item by passing its frame to a shape reader that is created on first use and
 * reused afterwards.
 */
using System;

internal sealed class LazyRecordResolver : ItemBag<PageItem>
{
    private readonly Lazy<ShapeTransformReader> shapeReader;

    public LazyRecordResolver(Collection2 data, DocumentContext5 getter, Lazy<ShapeTransformReader> multipartStoryList) : base(data, getter)
    {
        shapeReader = multipartStoryList;
    }

    protected override PageItem Resolve(ByteItem frame, string href)
    {
        return shapeReader.Value.Read(frame);
    }
}
