/// <summary>
/// Splits the paragraphs from dmar into groups, and opens a new group when a paragraph's FrameLine
/// gives a key different from the last one seen. The list always holds at least one group, which
/// stays empty when there are no paragraphs.
/// </summary>
internal sealed class RunGrouper : LayoutBase5 {
    private readonly IRangeCollection rangeCollection;
    internal RunGrouper(IRangeCollection ranges) {
        rangeCollection = ranges;
    }
    protected override System.Collections.Generic.IReadOnlyCollection<ParagraphBoundsGroup> GroupRuns() {
        ParagraphBoundsGroup group;
        System.Collections.Generic.List<ParagraphBoundsGroup> groups = new System.Collections.Generic.List<ParagraphBoundsGroup>();
        group = new ParagraphBoundsGroup();
        groups.Add(group);
        FrameLine line;
        System.Nullable<int> currentKey;
        currentKey = null;
        foreach (Paragraph2 paragraph in dmar()) {
            line = rangeCollection.FindShapeByRun(paragraph);
            // A paragraph without a FrameLine joins the current group and leaves the key
            // unchanged.
            if (line != null) {
                int key = line.arqx();
                if (key != currentKey) {
                    // A key change opens a new group only when the current one already has
                    // children, so the first keyed paragraph reuses the initial group. Keys 5, 5,
                    // 7 therefore give two groups: two paragraphs, then one.
                    if (group.GetChildren().Count > 0) {
                        group = new ParagraphBoundsGroup();
                        groups.Add(group);
                    }
                    currentKey = line.arqx();
                }
            }
            group.dxup(paragraph);
        }
        return groups;
    }
}
