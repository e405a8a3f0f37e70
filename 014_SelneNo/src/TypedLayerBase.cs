/*
 * Adds a protected T0 value to TileReader; the constructor passes its arguments straight through
 * to the base.
 */
using SelneNo;

internal abstract class TypedLayerBase<T0> : TileReader
{
    protected T0 value;
    public TypedLayerBase(Rectangle rect, TileRegionKind regionKind, TiffTileReader2 reader) : base(rect, regionKind, reader)
    {
    }
}
