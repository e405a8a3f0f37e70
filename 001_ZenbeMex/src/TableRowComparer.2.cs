/*
 * Decides which table rows were inserted or deleted by running the base word-level comparison over
 * two row lists. AdvanceBothCounts records every matched run under a key built from the old and
 * new row indexes, adding up matched lengths per row pair. CompareTables then keeps the strongest
 * pairs and marks as inserted or deleted the rows on the longer side that no kept pair covers,
 * stopping once both counts are equal. With no matches at all, only the trailing rows past the
 * shorter list are reported.
 */
using ZenbeMex;
using ZenbeMex.Comparing;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;

internal sealed class TableRowComparer : ComparerBase
{
    /// <summary>
    /// Maps oldIndex + newIndex * 10000 to the total matched length for that row pair. Keys stay
    /// distinct only while old indexes are below 10000.
    /// </summary>
    private readonly ChangeList changes;

    private TableRowComparer(List<Node> lhs, List<Node> rhs, ComparerOptions options) : base(new ComparisonNodeFilter(lhs, options), new ComparisonNodeFilter(rhs, options), options)
    {
        this.changes = new ChangeList();
    }

    /// <summary>
    /// Copies both row lists into node lists for the comparison filters, then runs one comparer
    /// instance.
    /// </summary>
    internal static void CompareTables(List<Row> oldRows, List<Row> newRows, List<Row> insertedRows, List<Row> deletedRows, ComparerOptions options)
    {
        List<Node> lhs = new List<Node>();
        CollectionHelper.AddAll<Node, Row>(lhs, oldRows);
        List<Node> rhs = new List<Node>();
        CollectionHelper.AddAll<Node, Row>(rhs, newRows);
        new TableRowComparer(lhs, rhs, options).CompareTables(oldRows, newRows, insertedRows, deletedRows);
    }

    private void CompareTables(List<Row> oldRows, List<Row> newRows, List<Row> insertedRows, List<Row> deletedRows)
    {
        if (DebugTrace.Enabled)
        {
            DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076786317), this.DescribeOld(), this.DescribeNew()));
        }
        int oldCount = oldRows.Count;
        int newCount = newRows.Count;
        Granularity granularity = this.GetComparerOptions().CompareOptions.Granularity;
        // The row comparison always runs at word level, and the caller's granularity is put back
        // right after.
        this.GetComparerOptions().CompareOptions.Granularity = Granularity.WordLevel;
        this.Compare();
        this.GetComparerOptions().CompareOptions.Granularity = granularity;
        // Equal counts take the old-side branches, which add nothing because their loops or
        // conditions end at once.
        bool moreNewRows = oldCount < newCount;
        // No matches: only the surplus tail is reported. Example: 3 old rows and 5 new rows mark
        // newRows[3] and newRows[4] as inserted.
        if (this.changes.GetCount() == 0)
        {
            if (moreNewRows)
            {
                for (int i = oldCount; i < newCount; i++)
                {
                    insertedRows.Add(newRows[i]);
                }
            }
            else
            {
                for (int j = newCount; j < oldCount; j++)
                {
                    deletedRows.Add(oldRows[j]);
                }
            }
        }
        else
        {
            DebugTrace.WriteLog(StringTable2.Lookup(-2076786288));
            DebugTrace.IncreaseIndent();
            ChangeList.ValueEnumerator enumerator = this.changes.Enumerate();
            while (enumerator.MoveNext())
            {
                DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076782946), enumerator.GetKey() % 0x2710, enumerator.GetKey() / 0x2710, enumerator.GetValue()));
            }
            DebugTrace.DecreaseIndent();
            // Sorted by weight, highest first, so the pairs that share the most text come first.
            RowChange[] rowChanges = new RowChange[this.changes.GetCount()];
            int index = 0;
            ChangeList.ValueEnumerator enumerator2 = this.changes.Enumerate();
            while (enumerator2.MoveNext())
            {
                rowChanges[index++] = new RowChange(enumerator2.GetKey(), enumerator2.GetValue());
            }
            Array.Sort<RowChange>(rowChanges, new RowChangeComparer());
            // At most min(oldCount, newCount) pairs are kept. Of each pair, only the index on the
            // longer side is remembered.
            int matchCount = Math.Min(Math.Min(oldCount, newCount), rowChanges.Length);
            UniqueSet<int> table = new UniqueSet<int>();
            for (int m = 0; m < matchCount; m++)
            {
                int oldIndex = rowChanges[m].key % 0x2710;
                int newIndex = rowChanges[m].key / 0x2710;
                table.Add(moreNewRows ? newIndex : oldIndex);
            }
            if (moreNewRows)
            {
                int inserted = 0;
                // Walks the new rows in order and inserts those whose GetIndex is not remembered,
                // stopping once oldCount + inserted reaches newCount. Example: 2 old and 4 new
                // rows, with kept indexes 1 and 3, insert the rows with indexes 0 and 2.
                for (int k = 0; (k < newCount) && ((oldCount + inserted) < newCount); k++)
                {
                    if (!table.Contains(newRows[k].GetIndex()))
                    {
                        insertedRows.Add(newRows[k]);
                        inserted++;
                    }
                }
            }
            else
            {
                int deleted = 0;
                // Mirrors the insert loop, deleting unremembered old rows until oldCount - deleted
                // reaches newCount.
                for (int n = 0; (n < oldCount) && ((oldCount - deleted) > newCount); n++)
                {
                    if (!table.Contains(oldRows[n].GetIndex()))
                    {
                        deletedRows.Add(oldRows[n]);
                        deleted++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only moves the position and records nothing, so unmatched text adds no weight.
    /// </summary>
    protected override int AdvanceNewCount(int num)
    {
        this.SetNewPosition(this.GetNewPosition() + num);
        return 0;
    }

    protected override void AdvanceOldCount(int num)
    {
        this.SetOldPosition(this.GetOldPosition() + num);
    }

    /// <summary>
    /// A positive match of num is credited to the pair of rows that hold the current old and new
    /// nodes. Example: old row 2 and new row 3 give key 2 + 3 * 10000 = 30002, and two runs of 4
    /// and 5 add up to a weight of 9.
    /// </summary>
    protected override void AdvanceBothCounts(int num)
    {
        if (num > 0)
        {
            int oldIndex = ((Row) this.GetOldNode().GetAncestor(NodeType.Row)).GetIndex();
            int newIndex = ((Row) this.GetNewNode().GetAncestor(NodeType.Row)).GetIndex();
            int key = oldIndex + (newIndex * 0x2710);
            this.changes[key] = !this.changes.ContainsKey(key) ? num : (this.changes[key] + num);
        }
        this.SetOldPosition(this.GetOldPosition() + num);
        this.SetNewPosition(this.GetNewPosition() + num);
    }

    protected override int AdvanceNewChar(char c)
    {
        this.SetNewPosition(this.GetNewPosition() + 1);
        return 0;
    }

    protected override void AdvanceOldChar(char c)
    {
        this.SetOldPosition(this.GetOldPosition() + 1);
    }

    protected override void AdvanceBothChars(char c)
    {
        this.SetOldPosition(this.GetOldPosition() + 1);
        this.SetNewPosition(this.GetNewPosition() + 1);
    }

    /// <summary>
    /// Always false, so the base comparer never stops early on this check.
    /// </summary>
    protected override bool IsEndOfInput() => 
        false;

    private sealed class RowChange
    {
        public int key;
        public int weight;

        public RowChange(int key, int weight)
        {
            this.key = key;
            this.weight = weight;
        }
    }

    private sealed class RowChangeComparer : IComparer<RowChange>
    {
        public RowChangeComparer()
        {
        }

        /// <summary>
        /// Orders by weight descending. Equal weights are ordered by key descending, so the sort
        /// result is deterministic.
        /// </summary>
        public int Compare(RowChange x, RowChange y)
        {
            int result = y.weight.CompareTo(x.weight);
            if (result == 0)
            {
                result = y.key.CompareTo(x.key);
            }
            return result;
        }
    }
}
