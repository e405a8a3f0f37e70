/*
 * Content provider that gets its bytes by having the source write into a fresh MemoryStream and
 * returning that stream's ToArray; name, type and location are fixed looked-up strings, with type
 * and location taken from the same lookup.
 */
using System.IO;

internal sealed class MemoryStreamSerializer : ContentProvider3
{
    public MemoryStreamSerializer() { }

    internal override byte[] GetContentBytes(GlyphMapperBase source)
    {
        using (var stream = new MemoryStream())
        {
            source.ReadFrom(stream);
            return stream.ToArray();
        }
    }

    internal override string GetContentName()
    {
        return StringTable2.Lookup(-2076939287);
    }

    internal override string GetContentType()
    {
        return StringTable2.Lookup(-2076939745);
    }

    internal override string GetContentLocation()
    {
        return StringTable2.Lookup(-2076939745);
    }
}
