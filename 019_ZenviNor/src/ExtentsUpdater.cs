/// <summary>
/// Extends both base hooks so that writing also writes the counts and reading also reads them. Each
/// hook reports true whatever the base returned.
/// </summary>
internal class ExtentsUpdater : FlagDependentWriter
{
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        this.WriteCounts();
        return true;
    }
    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        this.ReadCounts();
        return true;
    }
}
