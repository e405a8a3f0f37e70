/// <summary>
/// GlyphStep whose TryResolve looks up the entry at source.axbj(index) through
/// region.GetBlock().agxu. If the lookup finds a row with at least one value, the slot at index
/// becomes an IndexedEntry3 holding that row's first value as a UIntValue, and index advances by
/// one. A -1 result or an empty row returns false and leaves source and index untouched.
/// </summary>
internal sealed class CellValueResolver : GlyphStep
{
    private LookupRecord region;

    internal CellValueResolver(LookupRecord region)
    {
        this.region = region;
    }

    public bool TryResolve(ScanSource source, ref int index)
    {
        var rIndex = this.region.GetBlock().agxu(source.axbj(index).GetEntry());

        if (rIndex == -1)
            return false;

        if (this.region.GetRows()[rIndex].Count < 1)
            return false;

        ValueObjectBase value = new UIntValue(this.region.GetRows()[rIndex][0]);

        source.axbi()[index] = new IndexedEntry3(value);
        index++;
        return true;
    }
}
