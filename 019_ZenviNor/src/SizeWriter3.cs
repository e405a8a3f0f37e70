/// <summary>
/// Writes a GlyphRange's start and end glyph with BinaryWriter, which is little-endian, and always
/// reports success; any other record type fails the cast.
/// </summary>
internal sealed class SizeWriter3 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        GlyphRange range = (GlyphRange)record;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

        writer.Write(range.GetStartGlyph());
        writer.Write(range.GetEndGlyph());

        return true;
    }
}
