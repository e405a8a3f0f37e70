/// <summary>
/// A block of kind pasp that reads two consecutive 32-bit values from the bit reader when it is
/// built, first then second, and formats them with the block type for display.
/// </summary>
internal sealed class DualValueBlock : Box2
{
    public uint firstValue;

    public uint secondValue;

    public DualValueBlock(BitReader4 reader, ulong blockPosition)
        : base(BlockKind.pasp, blockPosition)
    {
        this.firstValue = (uint)reader.ReadBits(32);
        this.secondValue = (uint)reader.ReadBits(32);
    }

    public string DescribeValues()
    {
        return string.Format(StringTable.GetString(1523033044), this.type, this.firstValue, this.secondValue);
    }
}
