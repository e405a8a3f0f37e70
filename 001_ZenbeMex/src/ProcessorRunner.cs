/// <summary>
/// Applies layout rules until none reports a change. After clearing the modified flag, and only for
/// enabled, non-empty data, each pass runs the ColumnSelectionRules, CellMergeRule and
/// TableLayoutRule instances, then runs the cleanup rule on the first pass and on any later pass
/// where something changed.
/// </summary>
internal static class ProcessorRunner
{
    internal static void RunProcessors(LayoutItem4 data, bool value)
    {
        data.SetModified(false);

        if (!data.IsEnabled() || data.IsEmpty())
            return;

        bool changed;
        bool removeDummyParas;
        TableLayoutRule visitor = new TableLayoutRule();
        CellMergeRule drawingCollector = new CellMergeRule();
        ColumnSelectionRules multipartLayoutStrategy = new ColumnSelectionRules();
        CleanupRule cleanupRule = new CleanupRule();
        changed = false;
        removeDummyParas = true;

        do
        {
            changed = false;
            changed |= multipartLayoutStrategy.Apply(data, value);
            changed |= drawingCollector.Apply(data, value);
            changed |= visitor.Apply(data, value);

            if (removeDummyParas || changed)
            {
                changed |= cleanupRule.Apply(data, value);
                removeDummyParas = false;
            }
        } while (changed);
    }
}
