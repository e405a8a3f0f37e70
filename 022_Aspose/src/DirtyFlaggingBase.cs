/// <summary>
/// TryAdvance defers to the base filter and, when it advances, marks the run vertical if it was not
/// already.
/// </summary>
internal abstract class DirtyFlaggingBase : LayerCandidateFilter
{
    internal DirtyFlaggingBase(RecordBase2 record, ItemOwner owner)
        : base(record, owner)
    {
    }

    public override bool TryAdvance(GlyphRun run)
    {
        bool advanced = base.TryAdvance(run);
        if (advanced && !run.IsVertical())
            run.SetVertical(true);
        return advanced;
    }
}
