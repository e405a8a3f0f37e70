/*
 * Pairs up table rows of an old and a new row list by running a character diff over their nodes,
 * then reports which rows of the longer list have no partner. CompareRows flattens both lists into
 * node lists, builds the comparer and calls CollectUnmatchedRows, which runs the diff at word
 * granularity. During the diff the run and character callbacks only advance the old and new
 * positions, except EmitDeleteRun, which also adds the run length to a counter keyed by the old
 * and new row pair. Those pair weights then decide which rows count as matched.
 */
using System;

internal sealed class TableRowComparer : DiffEngine
{
    /// <summary>
    /// Maps a row-pair key, oldRowIndex + newRowIndex * 10000, to the total run length seen for
    /// that pair; keys decode correctly only while fjbh() row indexes stay below 10000.
    /// </summary>
    private readonly ChangeCounter rowMatches = new ChangeCounter();

    private TableRowComparer(System.Collections.Generic.List<ZenbeMex.Node> oldNodes, System.Collections.Generic.List<ZenbeMex.Node> newNodes, ComparisonOptions options)
        : base(new NodeCursor4(oldNodes, options), new NodeCursor4(newNodes, options), options)
    {
    }

    /// <summary>
    /// Results are appended to the caller's insertedRows or deletedRows; at most one of the two
    /// gets rows, the one for the longer input.
    /// </summary>
    internal static void CompareRows(System.Collections.Generic.List<ZenbeMex.Tables.Row> oldRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> newRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> insertedRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> deletedRows, ComparisonOptions options)
    {
        System.Collections.Generic.List<ZenbeMex.Node> oldNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
        NodeListHelper.binf<ZenbeMex.Node, ZenbeMex.Tables.Row>(oldNodes, oldRows);
        System.Collections.Generic.List<ZenbeMex.Node> newNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
        NodeListHelper.binf<ZenbeMex.Node, ZenbeMex.Tables.Row>(newNodes, newRows);
        TableRowComparer comparer = new TableRowComparer(oldNodes, newNodes, options);
        comparer.CollectUnmatchedRows(oldRows, newRows, insertedRows, deletedRows);
    }

    private void CollectUnmatchedRows(System.Collections.Generic.List<ZenbeMex.Tables.Row> oldRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> newRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> insertedRows, System.Collections.Generic.List<ZenbeMex.Tables.Row> deletedRows)
    {
        if (DebugTrace.IsEnabled)
        {
            DebugTrace.TraceLine(string.Format(StringTable.cgza(1247273005), this.OldTextValue(), this.NewTextValue()));
        }

        ChangeCounter.RowKeyCursor cursor;

        int oldCount = oldRows.Count;
        int newCount = newRows.Count;
        TableRowComparer.RowKeyWeight[] weights;

        int i, newIndex, oldIndex, extraNew, extraOld;
        bool moreNewRows;
        UniqueSet<int> matchedRows;
        int insertedCount, deletedCount, weightIndex;
        // Granularity is switched only around ApplyChanges and then set back to the caller's
        // value.
        ZenbeMex.Comparing.Granularity savedGranularity = this.GetCompareSettings().etet.Granularity;
        this.GetCompareSettings().etet.Granularity = ZenbeMex.Comparing.Granularity.WordLevel;
        this.ApplyChanges();
        this.GetCompareSettings().etet.Granularity = savedGranularity;
        moreNewRows = oldCount < newCount;
        // With no pairs recorded, the tail of the longer list is reported by position: 3 old and 5
        // new rows insert new rows 3 and 4, and equal counts report nothing.
        if (this.rowMatches.evhd() == 0)
        {
            if (moreNewRows)
            {
                for (extraNew = oldCount; extraNew < newCount; extraNew++)
                {
                    insertedRows.Add(newRows[extraNew]);
                }

                return;
            }

            for (extraOld = newCount; extraOld < oldCount; extraOld++)
            {
                deletedRows.Add(oldRows[extraOld]);
            }

            return;
        }

        DebugTrace.TraceLine(StringTable.cgza(1247272962));
        DebugTrace.IncreaseIndent();
        cursor = this.rowMatches.evhc();
        while (cursor.evhm())
        {
            DebugTrace.TraceLine(string.Format(StringTable.cgza(1247273224), cursor.evhq() % 10000, cursor.evhq() / 10000, cursor.evhr()));
        }

        DebugTrace.DecreaseIndent();

        weights = new TableRowComparer.RowKeyWeight[this.rowMatches.evhd()];
        weightIndex = 0;
        // The cursor is taken again to walk the counter a second time, copying each key and
        // weight.
        cursor = this.rowMatches.evhc();
        while (cursor.evhm())
        {
            weights[weightIndex++] = new TableRowComparer.RowKeyWeight(cursor.evhq(), cursor.evhr());
        }

        Array.Sort(weights, new TableRowComparer.RowKeyWeightComparer());

        // Only the heaviest min(oldCount, newCount, pairs) pairs mark rows as matched, recording
        // the new row index when new rows outnumber old and the old index otherwise.
        int matchLimit = System.Math.Min(System.Math.Min(oldCount, newCount), weights.Length);
        matchedRows = new UniqueSet<int>();
        for (i = 0; i < matchLimit; i++)
        {
            // Decoding example: key 50003 gives old row 3 (50003 % 10000) and new row 5 (50003 /
            // 10000).
            int oldRowIndex = weights[i].Key % 10000;
            int newRowIndex = weights[i].Key / 10000;
            matchedRows.eidy(moreNewRows ? newRowIndex : oldRowIndex);
        }

        if (moreNewRows)
        {
            // Unmatched new rows are taken in list order, and the loop stops once newCount -
            // oldCount rows are added; with 3 old and 5 new rows, at most two are inserted.
            for (insertedCount = 0, newIndex = 0; newIndex < newCount && oldCount + insertedCount < newCount; ++newIndex)
            {
                if (!matchedRows.eiea(newRows[newIndex].fjbh()))
                {
                    insertedRows.Add(newRows[newIndex]);
                    ++insertedCount;
                }
            }

            return;
        }

        // Mirror of the insertion loop: unmatched old rows are deleted in order until oldCount -
        // newCount are taken; equal counts delete nothing.
        for (deletedCount = 0, oldIndex = 0; oldIndex < oldCount && oldCount - deletedCount > newCount; oldIndex++)
        {
            if (!matchedRows.eiea(oldRows[oldIndex].fjbh()))
            {
                deletedRows.Add(oldRows[oldIndex]);
                deletedCount++;
            }
        }
    }

    protected override int MeasureRun(int count)
    {
        this.SetNewPosition(this.NewPosition() + count);
        return 0;
    }
    protected override void EmitCommonRun(int count)
    {
        this.SetOldPosition(this.OldPosition() + count);
    }

    protected override void EmitDeleteRun(int count)
    {
        if (count > 0)
        {
            // Both row indexes come from the Row ancestors of the current old and new nodes; a
            // first run of 4 for old row 1 and new row 2 stores key 20001 with weight 4, and a
            // later run of 3 raises it to 7.
            int oldRowIndex = ((ZenbeMex.Tables.Row)CurrentOldNode().GetAncestor(ZenbeMex.NodeType.Row)).fjbh();
            int newRowIndex = ((ZenbeMex.Tables.Row)CurrentNewNode().GetAncestor(ZenbeMex.NodeType.Row)).fjbh();
            int key = oldRowIndex + (newRowIndex * 10000);
            this.rowMatches[key] = this.rowMatches.evhb(key) ? this.rowMatches[key] + count : count;
        }

        // Both positions move past the run whether or not it was counted.
        this.SetOldPosition(this.OldPosition() + count);
        this.SetNewPosition(this.NewPosition() + count);
    }
    protected override int MeasureChar(char value)
    {
        int position = this.NewPosition();
        this.SetNewPosition(position + 1);
        return 0;
    }
    protected override void EmitInsertChar(char value)
    {
        int position = this.OldPosition();
        this.SetOldPosition(position + 1);
    }

    protected override void EmitCommonChar(char value)
    {
        int position = this.OldPosition();
        this.SetOldPosition(position + 1);
        position = this.NewPosition();
        this.SetNewPosition(position + 1);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool UsesWordTokens()
    {
        return false;
    }
    private sealed class RowKeyWeight
    {
        public int Key;
        public int Weight;
        public RowKeyWeight(int key, int weight)
        {
            this.Key = key;
            this.Weight = weight;
        }
    }

    private sealed class RowKeyWeightComparer : System.Collections.Generic.IComparer<TableRowComparer.RowKeyWeight>
    {
        public RowKeyWeightComparer()
        {
        }

        public int Compare(TableRowComparer.RowKeyWeight first, TableRowComparer.RowKeyWeight second)
        {
            // Sorts by weight descending, then by key descending, so weight 9 comes before weight
            // 4, and with equal weights key 20001 comes before 10002.
            int result = second.Weight.CompareTo(first.Weight);
            if (result == 0)
            {
                result = second.Key.CompareTo(first.Key);
            }

            return result;
        }
    }
}
