/*
 * Presents a glyph table limited to the glyph indices in the owning ChangeTrackingWrapper's IdSet.
 * Lookups for other indices fail, and ReadDecompressedData writes out only the bytes of selected
 * glyphs. SetOwningCache must run before any override, since each one reads owningCache.
 */
using System;
using System.IO;

internal sealed class CompressedRecordStore : GlyphTable
{
    private ChangeTrackingWrapper owningCache;

    internal CompressedRecordStore(GlyphTable a)
        : base(a.GetContainer(), 0u, 0u, 0u)
    {
    }

    internal void SetOwningCache(ChangeTrackingWrapper a)
    {
        this.owningCache = a;
    }

    public override bool IsValidIndex(int a)
    {
        // Valid only when the id is both selected in the owner's set and valid in the cmap table
        // reached through the container's dglj().
        return this.owningCache.GetCacheIndex().ContainsId(a) && this.GetContainer().dglj().GetCmapTable().IsValidIndex(a);
    }

    /// <inheritdoc/>
    public override Drawable GetGlyph(uint a)
    {
        return (this.owningCache.GetCacheIndex().ContainsId((int)a)) ? this.GetContainer().dglj().GetCmapTable().GetGlyph(a) : null;
    }

    /// <summary>
    /// First sums the byte lengths of selected glyphs into b. It then walks every offset in index
    /// order and copies each selected glyph's bytes, read from the source data start plus its
    /// offset, into a memory stream. PadAndFinish then sets a, b and c from that stream.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] a, out uint b, out uint c)
    {
        BigEndianReader5 reader = new BigEndianReader5(this.GetContainer().bcee());
        try
        {
            b = 0u;
            foreach (int obj in this.owningCache.GetCacheIndex().Keys)
            {
                uint num2 = this.GetSource().GetGlyphOffsets().GetOffsets()[obj];
                uint num3 = this.GetSource().GetGlyphOffsets().GetOffsets()[obj + 1];
                b = b + (uint)Math.Abs((int)(num3 - num2));
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                ByteSink sink = new ByteSink((Stream)memoryStream, true);
                try
                {
                    byte[] array = new byte[256];
                    for (int i = 0; i < this.GetSource().GetGlyphOffsets().GetOffsets().Count; i++)
                    {
                        if (this.owningCache.GetCacheIndex().ContainsId(i))
                        {
                            uint num4 = this.GetSource().GetGlyphOffsets().GetOffsets()[i];
                            uint num5 = this.GetSource().GetGlyphOffsets().GetOffsets()[i + 1];
                            reader.Seek(this.GetSource().GetCmapTable().GetDataStart() + num4);
                            int num6 = Math.Abs((int)(num5 - num4));
                            _ = this.owningCache.GetTableDirectory().GetGlyphOffsets().GetOffsets()[i];
                            // The read buffer starts at 256 bytes and is replaced only by a larger
                            // one, so it is reused across glyphs.
                            if (array.Length < num6)
                            {
                                array = new byte[num6];
                            }

                            reader.ReadBytes(num6, array, 0);
                            sink.WriteBytes(array, num6);
                        }
                    }

                    this.PadAndFinish(sink, memoryStream, out a, out b, out c);
                }
                finally
                {
                    sink?.Dispose();
                }
            }
        }
        finally
        {
            reader?.Dispose();
        }
    }
}
