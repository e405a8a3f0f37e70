/// <summary>
/// Base for builders that fill DataAccessor streams. Populate creates a fresh TrackedValueStore,
/// lets the subclass Initialize it, attaches it to the stream and always returns true.
/// CreateDescriptor makes an accessor with the source's shape, Bgra or Bgr elements, a stride of
/// width times element size and count allocated entries. It then resizes the accessor's index map
/// to startIndex when that is positive, and otherwise just enables the map.
/// </summary>
internal abstract class RecordBuilder
{
    public abstract DataKind2 CreateStream();

    public abstract bool TryProcess(DataAccessor accessor);

    public abstract void Initialize(TrackedValueStore store);

    public bool Populate(DataAccessor stream)
    {
        TrackedValueStore store = new TrackedValueStore();
        this.Initialize(store);
        stream.SetOwner(store);
        return true;
    }

    protected DataAccessor CreateDescriptor(
    int count,
    int width,
    int startIndex,
    DataAccessor sourceStream,
    bool isAlpha)
    {
        ArrayElementType elementType = isAlpha ? ArrayElementType.Bgra : ArrayElementType.Bgr;
        DataAccessor accessor = new DataAccessor();
        accessor.SetShape(sourceStream.Shape());
        accessor.SetWidth(width);
        accessor.SetElementType(elementType);
        accessor.SetStride(width * NumericHelpers.GetElementSize(elementType));
        accessor.Allocate(count);
        if (startIndex > 0)
            accessor.ResizeIndexMap(startIndex);
        else
            accessor.SetIndexMapEnabled(true);
        return accessor;
    }
}
