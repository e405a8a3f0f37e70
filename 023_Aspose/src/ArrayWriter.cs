/// <summary>
/// Writes int values into a MappedIntArray: Write copies a region's values through a BufferCopier,
/// and CreateWriter wraps the storage the base supplies in one, casting it to MappedIntArray.
/// </summary>
internal sealed class ArrayWriter : u2<int>
{
    public ArrayWriter(MappedIntArray storage, ImageSource2 source)
        : base(storage, source)
    {
    }

    private MappedIntArray GetStorage()
    {
        return (MappedIntArray)(object)gyi;
    }

    public override void Write(ImageRegion region, int[] values)
    {
        new BufferCopier(true, GetStorage()).CopyFromArray(region, values);
    }

    protected override ISetResult<int> CreateWriter(bool flag, IStorage<int> storage)
    {
        return new BufferCopier(flag, (MappedIntArray)(object)storage);
    }
}
