/// <summary>
/// Describes one grid by its kind, offsets on three axes, extent, width, height, depth and stride,
/// all of them public fields that callers can change. Kind 0 allocates one top-level slot in tiles
/// and tileCounts, and any other kind allocates four; the inner tile arrays are left null for
/// callers to fill. ToString lists the offsets, extent, sizes and stride between labels taken from
/// StringTable.
/// </summary>
internal sealed class TileGrid
{
    public int width;
    public int height;
    public int depth;
    public int stride;
    public int offsetX;
    public int offsetY;
    public int offsetZ;
    public int extent;
    public int kind;
    public LayoutContainer[][][] tiles;
    public int[] tileCounts;
    public TileGrid(int kind, int offsetX, int offsetY, int offsetZ, int extent, int width, int height, int depth, int stride)
    {
        this.kind = kind;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.offsetZ = offsetZ;
        this.extent = extent;
        this.width = width;
        this.height = height;
        this.depth = depth;
        this.stride = stride;
        if (kind == 0)
        {
            tiles = new LayoutContainer[1][][];
            tileCounts = new int[1];
            return;
        }
        tiles = new LayoutContainer[4][][];
        tileCounts = new int[4];
    }
    public override string ToString()
    {
        return StringTable.Get(1247422357) + offsetX.ToString() + StringTable.Get(1247422338) + offsetY.ToString() + StringTable.Get(1247422334) + offsetZ.ToString() + StringTable.Get(1247422324) + extent.ToString() + StringTable.Get(1247420176) + width.ToString() + StringTable.Get(1247420162) + height.ToString() + StringTable.Get(1247420156) + depth.ToString() + StringTable.Get(1247420136) + stride.ToString();
    }
}
