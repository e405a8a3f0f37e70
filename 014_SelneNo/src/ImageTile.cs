/// <summary>
/// Holds a data array with X and Y offsets and a rectangle; the fields are readonly, but the array
/// is kept by reference and its contents remain changeable.
/// </summary>
internal sealed class ImageTile<T>
{
    public readonly T[] data;
    public readonly long offsetX;
    public readonly long offsetY;
    public readonly SelneNo.Rectangle bounds;

    public ImageTile(T[] datas, long offsetX, long offsetY, SelneNo.Rectangle bounds)
    {
        data = datas;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.bounds = bounds;
    }
}
