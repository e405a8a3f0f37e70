/*
 * Serializes a cache key as a binary record: the shared header, the layout through a brush writer,
 * width, height, the palette mode as a uint and every style key. What follows depends on the
 * palette mode. Default and Indexed write each size record and then a trailer, Composite writes
 * each composite body, and any other mode ends the record there.
 */
using System.IO;

internal sealed class CaxSerializer : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        CacheKey3 cache = (CacheKey3)key;
        new BrushWriter2().WriteTo(writer, cache.GetLayout());
        writer.Write(cache.GetWidth());
        writer.Write(cache.GetHeight());
        writer.Write((uint)cache.GetPalette());
        foreach (DualIndexKey styleKey in cache.GetTransform().GetStyleKeys())
        {
            new PlotStyleWriter().WriteBinary(writer, styleKey);
        }
        if (cache.GetPalette() == PaletteMode.Default || cache.GetPalette() == PaletteMode.Indexed)
        {
            foreach (SizeRecord size in cache.GetTransform().GetSizes())
            {
                new SizeSerializer2().WriteBinary(writer, size);
            }
            writer.Write(cache.GetTransform().GetTrailer());
        }
        else if (cache.GetPalette() == PaletteMode.Composite)
        {
            foreach (CompositeKey7 composite in cache.GetTransform().GetComposites())
            {
                new BodyWriter().WriteBinary(writer, composite);
            }
        }
        return true;
    }
}
