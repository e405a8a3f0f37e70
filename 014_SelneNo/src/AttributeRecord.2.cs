/// <summary>
/// Record that carries a glyph-map target and 16-bit flags behind read-only getters, with a label
/// read from the string table.
/// </summary>
internal sealed class AttributeRecord : AttributeBase
{
    GlyphMap target;
    ushort flags;

    internal AttributeRecord(long subshapeId, int sequenceNumber)
        : base(subshapeId, sequenceNumber)
    {
    }

    public GlyphMap GetTarget()
    {
        return target;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    internal override string GetLabel()
    {
        return StringTable.GetString(1522870746);
    }
}
