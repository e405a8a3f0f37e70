/*
 * Keeps a raster's width, height and pixel bytes in plain fields behind the base class's
 * overridable accessors. It reports itself as not loaded and gives a fixed bit depth of 255.
 */
using System.Runtime.CompilerServices;

internal sealed class BufferedStreamStub : RasterSourceBase
{
    private byte[] pixelData;

    private int width;

    private int height;

    [SpecialName]
    public override bool IsLoaded()
    {
        // Returns false whether or not pixel data or a size has been set.
        return false;
    }

    [SpecialName]
    public override int GetWidth()
    {
        return width;
    }

    [SpecialName]
    public override void SetWidth(int value)
    {
        width = value;
    }

    [SpecialName]
    public override int GetHeight()
    {
        return height;
    }

    [SpecialName]
    public override void __n7ad3cee5585f69aca8decce8(int value)
    {
        height = value;
    }

    [SpecialName]
    public override byte[] GetPixelData()
    {
        return pixelData;
    }

    [SpecialName]
    public override void SetPixelData(byte[] value)
    {
        pixelData = value;
    }

    [SpecialName]
    public override byte GetBitDepth()
    {
        // Returns byte.MaxValue (255), whatever the stored pixel data holds.
        return byte.MaxValue;
    }
}
