/*
 * Aligns two table-like changes. It builds two candidate row/cell matchings and keeps the one
 * whose sizes give the smaller product. The target's rows, null count, maximum index and cell
 * groups are then rewritten from that matching. The chosen matching becomes a status grid. When
 * the source is a group collection, both tables' cell groups are flattened into removed and
 * inserted lists, which CellAligner aligns against the grid.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GalnoRas.Comparison.Options;

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Must not be thrown to the upper level.")]

internal sealed partial class TableDiffBuilder
{
    internal List<IChangeCollection>[] CompareSequences(IStyledChange source, IStyledChange target, int index, CompareOptions options, IChangeProvider provider)
    {
        IGroupCollection dpi = source as IGroupCollection, end = target as IGroupCollection;

        var w1 = new List<ISegmentCollection>[0];
        var wp1 = new List<IChangeTree>[0];
        var w2 = new List<ISegmentCollection>[0];
        var wp2 = new List<IChangeTree>[0];
        // Each DiffState starts with empty arrays; PopulateFirst and PopulateSecond replace Rows
        // and Cells, which are read back below.
        var waccept = new DiffState(w1, wp1, dpi, end, options);
        PopulateFirst(waccept);
        var wreject = new DiffState(w2, wp2, dpi, end, options);
        PopulateSecond(wreject);
        w1 = waccept.Rows;
        wp1 = waccept.Cells;
        w2 = wreject.Rows;
        wp2 = wreject.Cells;
        // A candidate's size is the count of its first row list times the count of its first cell
        // list. For 3×4=12 against 2×5=10 the second candidate wins, and a tie also picks the
        // second.
        var waccSum = w1[0].Count * wp1[0].Count;
        var wrejSum = w2[0].Count * wp2[0].Count;
        var nw1 = waccSum < wrejSum ? w1 : w2;
        var nwp = waccSum < wrejSum ? wp1 : wp2;

        end.SetRows(new List<object>());
        var wannot = 0;

        for (var i1 = 0; i1 < nw1[0].Count; i1++)
            AppendTarget(nw1, end, i1, ref wannot);

        end.SetRows(nwp[0].Count);

        var countnull = 0;
        // Null cells in the chosen matching are counted into the target's null count.
        foreach (var swap in nwp[0])
            if (swap == null)
                countnull++;

        end.SetNullCount(countnull);
        end.SetMaxIndex(wannot);
        end.SetCellGroups(end.Extras().Count);

        var texts = MatrixBuilder.BuildStatusGrid<IChangeTree, ISegmentCollection>(nwp, nw1);
        var insertedDiffs = new List<IChangeCollection>();
        var removedDiffs = new List<IChangeCollection>();

        if (dpi != null)
        {
            // Within each row, groups are read one cell group at a time, so both lists are in
            // row-major order.
            for (var i = 0; i < dpi.GetRows().Length; i++)
                for (var j = 0; j < dpi.GetCellGroups().Length; j++)
                    removedDiffs.Add(dpi.GetCellGroups()[j].GetGroups()[i]);

            for (var i = 0; i < end.GetRows().Length; i++)
                for (var j = 0; j < end.GetCellGroups().Length; j++)
                    insertedDiffs.Add(end.GetCellGroups()[j].GetGroups()[i]);
        }

        var extractor = new CellAligner();
        return extractor.Align(texts, removedDiffs.ToArray(), insertedDiffs.ToArray(), provider);
    }

    /// <summary>
    /// For column c of a, a non-null first-row item contributes its target if it is a
    /// StyleChangeItem. Otherwise l is incremented and the second-row item is used instead. For
    /// a[0] = [x, null], l rises by 1.
    /// </summary>
    private static void AppendTarget(IList<List<ISegmentCollection>> a, IGroupCollection b, int c, ref int l)
    {
        if (a[0][c] != null)
        {
            if (a[0][c] is StyleChangeItem)
                b.Extras().Add((a[0][c] as StyleChangeItem).Target());
            return;
        }
        l += 1;
        if (a[1][c] is StyleChangeItem)
            b.Extras().Add((a[1][c] as StyleChangeItem).Target());
    }

    /// <summary>
    /// Holds the shared inputs and the two list arrays that one Populate method fills for a single
    /// candidate.
    /// </summary>
    private sealed class DiffState
    {
        public List<ISegmentCollection>[] Rows;
        public List<IChangeTree>[] Cells;
        public readonly IGroupCollection First;
        public readonly IGroupCollection Second;
        public readonly CompareOptions Options;

        public DiffState(List<ISegmentCollection>[] rows, List<IChangeTree>[] cells, IGroupCollection first, IGroupCollection second, CompareOptions options)
        {
            Cells = cells;
            Rows = rows;
            First = first;
            Second = second;
            Options = options;
        }
    }
}
