/// <summary>
/// Repeats four selection passes over a layout node until a round reports no change. The table
/// filter runs in the first round and in any later round where one of the first three passes
/// changed something. A round in which none of those three reports a change skips the table filter
/// and ends the loop.
/// </summary>
internal static class LayoutPassRunner2
{
    internal static void RunLayoutPasses(LayoutNode d, bool e)
    {
        d.ahve(false);
        // ahve(false) is applied in every case, but the passes run only when egyn is true and ezit
        // is false.
        if (!d.egyn() || d.ezit())
        {
            return;
        }
        bxu firstRule = new bxu();
        RevisionFilter revisionFilter = new RevisionFilter();
        RangeSelectionValidator rangeValidator = new RangeSelectionValidator();
        TableTrackingFilter tableFilter = new TableTrackingFilter();
        bool firstPass = true;
        bool changed;
        do
        {
            changed = false;
            changed |= rangeValidator.TrySelect(d, e);
            changed |= revisionFilter.TrySelect(d, e);
            changed |= firstRule.TrySelect(d, e);
            if (firstPass || changed)
            {
                changed |= tableFilter.TrySelect(d, e);
                firstPass = false;
            }
        }
        while (changed);
    }
}
