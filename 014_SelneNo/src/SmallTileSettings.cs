/// <summary>
/// Render tile whose width, height and data can be changed. Width and height start at 156 and 39,
/// the sizes RasterCodecSelector checks a crop area against.
/// </summary>
internal sealed class SmallTileSettings : RenderTile
{
    private byte[] data;
    private int minWidth = 156;
    private int minHeight = 39;

    public override int GetWidth()
    {
        return minWidth;
    }

    public override void SetWidth(int value)
    {
        minWidth = value;
    }

    public override int GetHeight()
    {
        return minHeight;
    }

    public override void SetHeight(int value)
    {
        minHeight = value;
    }

    public override byte[] Data()
    {
        return data;
    }

    public override void SetData(byte[] value)
    {
        data = value;
    }
}
