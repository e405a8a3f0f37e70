/// <summary>
/// Pairs an array with a rectangle and an offset-and-length window into it. The short constructor
/// spans the whole array through LongLength, and both constructors store their values without
/// checking them against the array.
/// </summary>
internal sealed class SourceRegion<T> {
    public readonly T[] Items;
    public readonly Aspose.PSD.Rectangle Bounds;
    public readonly long Offset;
    public readonly long Length;
    public SourceRegion(T[] items, Aspose.PSD.Rectangle bounds) : this(items, 0, items.LongLength, bounds) {
    }
    public SourceRegion(T[] items, long offset, long length, Aspose.PSD.Rectangle bounds) {
        this.Items = items;
        this.Offset = offset;
        this.Length = length;
        this.Bounds = bounds;
    }
}
