/// <summary>
/// Holds a tile's placement and size (X and Y offsets, width, height and depth) plus its pixel
/// bytes. Every getter returns the stored field and every setter stores its argument without
/// validation. The pixel array is kept by reference, so changes the caller makes to it later show
/// through GetPixelData.
/// </summary>
internal sealed class TileDescriptor
{
    private int offsetX;
    private int offsetY;
    private int tileWidth;
    private int tileHeight;
    private int tileDepth;
    private byte[] pixelData;

    public int GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    public int GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(int value)
    {
        this.offsetY = value;
    }

    public int GetTileWidth()
    {
        return this.tileWidth;
    }

    public void SetTileWidth(int value)
    {
        this.tileWidth = value;
    }

    public int GetTileHeight()
    {
        return this.tileHeight;
    }

    public void SetTileHeight(int value)
    {
        this.tileHeight = value;
    }

    public int GetTileDepth()
    {
        return this.tileDepth;
    }

    public void SetTileDepth(int value)
    {
        this.tileDepth = value;
    }

    public byte[] GetPixelData()
    {
        return this.pixelData;
    }

    public void SetPixelData(byte[] value)
    {
        this.pixelData = value;
    }
}
