/// <summary>
/// A symbol adjustment whose length spec is fixed at 8; the enable flag and the block source are
/// passed straight through.
/// </summary>
internal sealed class FixedSizeByteSource : SymbolAdjustmentBase
{
    public FixedSizeByteSource(bool isEnabled, BlockSource source)
        : base(isEnabled, source, new FixedLengthSpec(8, null))
    {
    }
}
