using System.Linq;

/// <summary>
/// Marks leading and trailing rows of a parsed context with an edge setting and a level. Rows
/// flagged by efpr count as leading; rows flagged by efqh count as trailing, and these are reversed
/// so that pruning starts from the end. SplitRows keeps rows whose auad list is non-empty and
/// prunes the others from the outer edge inward. It then keeps only rows whose aqma value is above
/// the given level. ApplyLevel stamps the edge on each surviving row and the level on every item in
/// it.
/// </summary>
internal sealed class RowCellNormalizer : IConsumer<ParseContext>
{
    private int contextValue;

    public RowCellNormalizer()
    {
    }
    public void Apply(ParseContext context)
    {
        contextValue = context.GetContext().apln();
        ItemCollection3[] leadingRows = context.GetEntries().Where(row => row.efpr()).ToArray();
        // Reversing makes PruneRows walk the trailing rows from the last one backwards, so its
        // early stop works from the outer edge.
        ItemCollection3[] trailingRows = context.GetEntries().Where(row => row.efqh()).Reverse().ToArray();
        System.Collections.Generic.IEnumerable<ItemCollection3> leading = SplitRows(leadingRows, (LevelKind)1);
        System.Collections.Generic.IEnumerable<ItemCollection3> trailing = SplitRows(trailingRows, (LevelKind)2);
        ApplyLevel(leading, (CellEdge)3, (LevelKind)3);
        ApplyLevel(trailing, (CellEdge)4, (LevelKind)4);
    }

    private static System.Collections.Generic.IEnumerable<ItemCollection3> PruneRows(System.Collections.Generic.IEnumerable<ItemCollection3> rows, LevelKind level)
    {
        System.Collections.Generic.List<ItemCollection3> result = new System.Collections.Generic.List<ItemCollection3>();
        foreach (ItemCollection3 row in rows)
        {
            // With zero items the ratio is NaN, so the mostlyMatching test is false, but count < 4
            // still stops the loop; the non-short-circuit | evaluates both sides.
            int count = row.Count();

            int matching = row.Items().Count(item => item.aqma() == level);
            // A row passes only when at least 75% of its items are of another level, e.g. 8 items
            // with 2 matching gives 6/8 = 0.75 and passes, while 3 matching gives 5/8 and stops.
            bool mostlyMatching = ((float)(count - matching) / count) < 0.75f;
            // The first row that fails ends the scan, so later rows are never pruned even if they
            // would qualify.
            if ((count < 4) | mostlyMatching)
                break;

            // A pruned row keeps its other items; only items of the given level are removed.
            row.Items().RemoveAll(item => item.aqma() == level);
            result.Add(row);
        }

        return result;
    }

    private static void ApplyLevel(System.Collections.Generic.IEnumerable<ItemCollection3> rows, CellEdge edge, LevelKind level)
    {
        foreach (ItemCollection3 row in rows)
        {
            row.SetSettings(edge);
            foreach (ILayoutItem item in row.Items())
                item.cejj(level);
        }
    }

    private System.Collections.Generic.IEnumerable<ItemCollection3> SplitRows(System.Collections.Generic.ICollection<ItemCollection3> rows, LevelKind level)
    {
        ItemCollection3[] filledRows = rows.Where(row => row.auad().Count > 0).ToArray();
        // Rows with auad entries bypass pruning and are kept whole.
        System.Collections.Generic.IEnumerable<ItemCollection3> pruned = PruneRows(rows.Except(filledRows), level);
        var combined = filledRows.Union(pruned).ToArray();
        // The level's integer value is the threshold, so a row's aqma must be strictly greater to
        // survive.
        return combined.Where(row => row.aqma() > ((int)level)).ToArray();
    }
}
