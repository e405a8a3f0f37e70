/*
 * Holds a chunk's origin map, width, height, X and Y offset maps, tile count, frame index and tile
 * list behind getters, and takes its type name from the resource strings.
 */
using System.Collections.Generic;

internal sealed class ChunkData : HandleBase2
{
    private GlyphIndexMap _origin;
    private ushort _width;
    private ushort _height;
    private IdRangeMap _offsetX;
    private IdRangeMap _offsetY;
    private int _tileCount;
    private int _frameIndex;
    /// <summary>
    /// Starts as an empty list, so GetTiles returns an empty array until tiles are added.
    /// </summary>
    private List<ItemCollection10> _tiles = new List<ItemCollection10>();

    internal ChunkData(long s, int p) : base(s, p)
    {            
    }

    public GlyphIndexMap Origin()
    {
        return this._origin;
    }

    public ushort Width()
    {
        return this._width;
    }

    public ushort Height()
    {
        return this._height;
    }

    public IdRangeMap OffsetX()
    {
        return this._offsetX;
    }

    public IdRangeMap OffsetY()
    {
        return this._offsetY;
    }

    public int TileCount()
    {
        return this._tileCount;
    }

    public int FrameIndex()
    {
        return this._frameIndex;
    }

    /// <summary>
    /// ToArray builds a new array on each call, so changing the returned array leaves the stored
    /// list alone.
    /// </summary>
    public ItemCollection10[] GetTiles()
    {
        return this._tiles.ToArray();
    }

    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923716587);
    }
}
