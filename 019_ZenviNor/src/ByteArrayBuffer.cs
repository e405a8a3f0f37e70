/// <summary>
/// Holds a raster's width, height and pixel bytes in plain fields that the overridden accessors
/// read and write without checks, while IsLoaded always reports false and GetBitDepth always
/// reports 255.
/// </summary>
internal sealed class ByteArrayBuffer : RasterSourceBase
{
    byte[] pixelData;
    int width;
    int height;
    public override bool IsLoaded()
    {
        return false;
    }
    public override int GetWidth()
    {
        return this.width;
    }
    public override void SetWidth(int value)
    {
        this.width = value;
    }
    public override int GetHeight()
    {
        return this.height;
    }
    /// <summary>
    /// Writes the height field that GetHeight returns.
    /// </summary>
    public override void __n7ad3cee5585f69aca8decce8(int value)
    {
        this.height = value;
    }
    public override byte[] GetPixelData()
    {
        return this.pixelData;
    }
    public override void SetPixelData(byte[] value)
    {
        this.pixelData = value;
    }
    public override byte GetBitDepth()
    {
        return 255;
    }
}
