/// <summary>
/// Reads two 32-bit values from the bit reader after the base block is built, and formats them with
/// the block type.
/// </summary>
internal sealed class RationalRecord : FlaggedBlock
{
    public uint Numerator;
    public uint Denominator;

    public RationalRecord(BitReader4 reader, ulong count) : base(reader, BlockKind.Rational, count)
    {
        Numerator = (uint)reader.ReadBits(32);
        Denominator = (uint)reader.ReadBits(32);
    }

    public string FormatValue()
    {
        return string.Format("Type: {0}, OffsetX: {1} OffsetY: {2}", type, Numerator, Denominator);
    }
}
