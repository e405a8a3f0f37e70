/// <summary>
/// Both overrides run the base check and discard its result, then call WriteCounts or ReadCounts
/// and always report true.
/// </summary>
internal sealed class CadEntityValidator : BlockScaleHandler
{
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        WriteCounts();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        ReadCounts();
        return true;
    }
}
