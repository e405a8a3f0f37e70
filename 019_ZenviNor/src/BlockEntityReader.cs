/// <summary>
/// Adds count writing after the base extended-data step and count reading after the base extra-data
/// step; both overrides always return true.
/// </summary>
internal sealed class BlockEntityReader : InsertScaleReader
{
    /// <inheritdoc />
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        WriteCounts();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 tag)
    {
        base.HasExtraData(tag);
        ReadCounts();

        return true;
    }
}
