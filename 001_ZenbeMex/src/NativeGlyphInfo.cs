/// <summary>
/// Packs an unsigned code, ten ushort metrics, int flags, an advance, a checksum and 32 bytes of
/// fixed padding into one struct with no reference fields.
/// </summary>
internal unsafe struct NativeGlyphInfo
{
    public uint Code;
    public ushort Weight;
    public ushort Style;
    public ushort Stretch;
    public ushort Width;
    public ushort Height;
    public ushort Kerning;
    public ushort Spacing;
    public ushort Scale;
    public ushort Baseline;
    public ushort Offset;
    public int Flags;
    public uint Advance;
    public uint Checksum;
    /// <summary>
    /// The fixed sbyte buffer stores 32 bytes inline, so copying the struct copies the padding too.
    /// </summary>
    public fixed sbyte Padding[32];
}
