/*
 * Stores a width and a height through paired getter and setter methods; both are zero until set.
 * Its ReadByte override reads nothing and always returns 3.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class GridSizeInfo : ByteSource
{
    private int width;
    private int height;

    public GridSizeInfo()
    {
    }

    /* Methods */
    public int Width()
    {
        return width;
    }

    public void Width(int value)
    {
        width = value;
    }

    public int Height()
    {
        return height;
    }

    public void Height(int value)
    {
        height = value;
    }

    public override byte ReadByte()
    {
        return 3;
    }
}
