/*
 * Writes 64-bit pixel values in two steps: a ValueWriter over this writer first handles them with
 * a fresh reader and the palette, and then the same array goes on to the target cursor.
 */
using System;

internal sealed class LongPixelWriter : IntTileWriter, BitCursor, IRegionMapper
{
    public LongPixelWriter(ImageSource2 source, ImageRegion region, BitCursor cursor, DirectoryBase directory) : base(source, region, cursor, directory)
    {
    }

    public void WriteLongs(ImageRegion region, Int64[] values, Extent origin, Extent extent)
    {
        var reader = this.CreateReader();
        ValueWriter.Create(this).Write(reader, region, values, this.palette, null);
        (this.target as BitCursor).WriteLongs(region, values, origin, extent);
    }
}
