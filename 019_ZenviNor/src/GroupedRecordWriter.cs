/// <summary>
/// Turns a reference table into a path. Each value in the index array is how many consecutive
/// entries form one polyline, so indices [2, 3] over five entries add a 2-point line and then a
/// 3-point line. Reading stops at the primary count, at the end of the indices, or at a count that
/// is negative or would run past the entries. If a clip region exists the path is added to it.
/// Otherwise, when a pen is set, the derived WriteGroups draws it. TryProcess accepts only contexts
/// that have no clip region.
/// </summary>
internal abstract class GroupedRecordWriter : ForwardingVisitorBase
{
    protected abstract void WriteGroups(PathBuilder5 path, DeviceContext context);

    public override void ProcessNode(FileCacheKey entry, DeviceContext context)
    {
        ReferenceTable2 table = (ReferenceTable2)entry;
        int entryIndex = 0;
        PathBuilder5 path = new PathBuilder5();

        var indices = table.GetIndices();
        var entries = table.GetEntries();

        for (int group = 0; group < table.GetPrimaryCount() && group < indices.Length; group++)
        {
            int count = (int)indices[group];
            if (count < 0 || count > entries.Length - entryIndex)
            {
                break;
            }

            Offset2D[] points = new Offset2D[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = entries[entryIndex + i].ToOffset();
            }

            path.AddLines(points);

            entryIndex += count;
        }

        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
            return;
        }

        if (context.GetPen() != null)
        {
            this.WriteGroups(path, context);
        }
    }

    internal override bool TryProcess(FileCacheKey entry, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
