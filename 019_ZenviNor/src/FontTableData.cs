/// <summary>
/// Groups plain data structs for a parsed font table: a stream header carries a signature, a
/// version, range groups of class ranges, and section records with offsets, data, flags and glyph
/// metrics, plus a validity flag. The outer class holds no state of its own.
/// </summary>
internal sealed class FontTableData
{
    public struct GlyphMetric
    {
        public ushort GlyphId;
        public byte Width;
        public byte Height;
    }

    public struct ClassRange
    {
        public ushort Start;
        public ushort End;
        public ushort ClassId;
    }

    public struct SectionRecord
    {
        public uint[] Offsets;
        public byte[] Data;
        public byte[] Flags;
        public FontTableData.GlyphMetric[] Metrics;
        public ushort Count;
        public byte Kind;
    }

    public struct RangeGroup
    {
        public FontTableData.ClassRange[] Ranges;
        public ushort Count;
    }

    public struct StreamHeader
    {
        public byte[] Signature;
        public uint Version;
        public FontTableData.RangeGroup[] Groups;
        public FontTableData.SectionRecord[] Sections;
        public bool IsValid;
    }
}
