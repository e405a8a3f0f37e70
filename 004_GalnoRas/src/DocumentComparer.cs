/*
 * Merges several parallel lists of change-tracked items, one list per source, into a single list.
 * Align keeps one read position per source and works in rounds. Each round first takes runs of
 * inserted or added items, then the items at the current positions. Unchanged or deleted items are
 * recorded, while modified ones have their children merged recursively and the first parent stands
 * for them. Aligned lists are padded with nulls so that a row means the same slot in every source,
 * and a final pass picks one item per row. Text runs are split to equal lengths before merging,
 * and table groups are rebuilt from their merged cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class DocumentComparer
{
    internal List<ChangeStateBase> Compare(List<ChangeStateBase>[] sources)
    {
        // Any exception during alignment is logged and an empty list is returned instead;
        // recursive merges from AddMergedChildren go through here too.
        try
        {
            return this.Align(sources);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
        }

        return new List<ChangeStateBase>();
    }

    /// <summary>
    /// Requires a non-empty first source, since its first item decides between cell and general
    /// handling; an empty one throws, which Compare catches.
    /// </summary>
    internal List<ChangeStateBase> Align(List<ChangeStateBase>[] sources)
    {
        // One cursor per source, all starting at 0; aligned holds one output list per source, kept
        // at equal length.
        int[] positions = new int[sources.Length];
        List<ChangeStateBase>[] aligned = CreateLists(positions.Length);
        while (true)
        {
            List<ChangeStateBase> modified = new List<ChangeStateBase>();
            // When the first item is a cell, inserted cells may be paired with cells of other
            // sources instead of getting rows of their own.
            if (sources[0][0] is SettingsBase2)
            {
                AddInsertedCells(aligned, sources, positions);
            }
            else
            {
                AddInsertedItems(aligned, sources, positions);
            }

            // The loop ends only once the first source's position is past its count, so one round
            // still runs with it equal to the count. In that round AddCurrentItems adds null for
            // every exhausted source.
            if (positions[0] > sources[0].Count)
            {
                break;
            }

            // If any source holds a modified item here, AddCurrentItems writes null for every
            // source in this row, and the merged parent is added as a row of its own.
            bool hasModified = CollectModified(sources, modified, positions);
            AddCurrentItems(aligned, sources, positions, hasModified);
            if (hasModified)
            {
                this.AlignModifiedChildren(modified, aligned);
            }

            // All cursors advance together, so outside inserted runs the items at matching
            // positions of each source are treated as the same element.
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i]++;
            }
        }

        return Flatten(aligned, sources.Length);
    }

    /// <summary>
    /// Each row yields the entry of the lowest-numbered source that is not null, and a row that is
    /// all null adds nothing; for example, a row [null, B, C] gives B.
    /// </summary>
    private static List<ChangeStateBase> Flatten(List<ChangeStateBase>[] aligned, int count)
    {
        List<ChangeStateBase> result = new List<ChangeStateBase>();
        for (int row = 0; row < aligned[0].Count; row++)
        {
            for (int source = 0; count > source; source++)
            {
                if (aligned[source][row] != null)
                {
                    result.Add(aligned[source][row]);
                    break;
                }
            }
        }

        return result;
    }

    private static List<ChangeStateBase>[] CreateLists(int count)
    {
        List<ChangeStateBase>[] lists = new List<ChangeStateBase>[count];
        for (int i = 0; i < count; i++)
        {
            lists[i] = new List<ChangeStateBase>();
        }

        return lists;
    }

    /// <summary>
    /// For each source, takes the consecutive inserted or added items at its cursor and gives each
    /// its own row, with nulls in every other list. Two inserted items a and b in source 1 of three
    /// give rows [null, a, null] and [null, b, null].
    /// </summary>
    private static void AddInsertedItems(List<ChangeStateBase>[] aligned, IList<List<ChangeStateBase>> sources, int[] positions)
    {
        for (int index = 0; index < positions.Length; index++)
        {
            while (positions[index] < sources[index].Count && (sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted || sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Added))
            {
                aligned[index].Add(sources[index][positions[index]]);
                PadOthers(aligned, index);
                positions[index]++;
            }
        }
    }

    /// <summary>
    /// Works like AddInsertedItems, except for an inserted cell whose Level and Width equal those
    /// of the current cell in another unfinished source. That cell is treated as the same cell:
    /// both are marked Modified and the cursor stays put. The changed type ends the while loop, and
    /// CollectModified then picks up the pair in the same round.
    /// </summary>
    private static void AddInsertedCells(List<ChangeStateBase>[] aligned, IList<List<ChangeStateBase>> sources, IList<int> positions)
    {
        for (int index = 0; index < positions.Count; index++)
        {
            while (positions[index] < sources[index].Count && (sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted || sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Added))
            {
                bool isNew = true;
                SettingsBase2 cell = (SettingsBase2)sources[index][positions[index]];
                for (int other = 0; other < positions.Count; other++)
                {
                    if (other != index && positions[other] < sources[other].Count)
                    {
                        SettingsBase2 otherCell = (SettingsBase2)sources[other][positions[other]];
                        if (cell.Level() == otherCell.Level() && cell.Width() == otherCell.Width())
                        {
                            isNew = false;
                            otherCell.ChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
                        }
                    }
                }

                if (isNew)
                {
                    aligned[index].Add(sources[index][positions[index]]);
                    PadOthers(aligned, index);
                    positions[index]++;
                }
                else
                {
                    cell.ChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
                }
            }
        }
    }

    /// <summary>
    /// Writes one entry per source for this row. The current item goes in if it is deleted or not
    /// modified and no source is modified; otherwise the entry is null. An exhausted source always
    /// gets null.
    /// </summary>
    private static void AddCurrentItems(IList<List<ChangeStateBase>> aligned, IList<List<ChangeStateBase>> sources, int[] positions, bool hasModified)
    {
        for (int index = 0; index < positions.Length; index++)
        {
            if (positions[index] < sources[index].Count)
            {
                aligned[index].Add((sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.NotModified) && !hasModified ? sources[index][positions[index]] : null);
            }
            else
            {
                aligned[index].Add(null);
            }
        }
    }

    /// <summary>
    /// Adds to modified the current item of each source that is marked Modified, in source order,
    /// and reports whether any was found.
    /// </summary>
    private static bool CollectModified(IList<List<ChangeStateBase>> sources, ICollection<ChangeStateBase> modified, IList<int> positions)
    {
        bool found = false;
        for (int index = 0; index < positions.Count; index++)
        {
            if (positions[index] < sources[index].Count && sources[index][positions[index]].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Modified)
            {
                modified.Add(sources[index][positions[index]]);
                found = true;
            }
        }

        return found;
    }

    /// <summary>
    /// Every modified item is cast to CompositeNode4, so each must be one. Each parent's children
    /// are copied into a list of their own, which the merge may then change without touching the
    /// parent.
    /// </summary>
    private void AlignModifiedChildren(List<ChangeStateBase> modified, List<ChangeStateBase>[] aligned)
    {
        bool hasText = false;
        if (modified.Count != 0)
        {
            List<ChangeStateBase>[] children = new List<ChangeStateBase>[modified.Count];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = new List<ChangeStateBase>();
            }

            for (int j = 0; j < modified.Count; j++)
            {
                children[j].AddRange(((CompositeNode4)modified[j]).children);
                // Text mode is chosen when any modified cell or block has a BoxMetrics child, and
                // it then applies to the children of every parent.
                if (modified[j] is SettingsBase2 || modified[j] is BlockItem)
                {
                    foreach (ChangeStateBase child in ((CompositeNode4)modified[j]).children)
                    {
                        if (child is BoxMetrics)
                        {
                            hasText = true;
                            break;
                        }
                    }
                }
            }

            if (children.Length != 0)
            {
                this.AddMergedChildren(aligned, modified, children, hasText);
            }
        }
    }

    /// <summary>
    /// Children are merged either by length-based text alignment or by a recursive Compare. Because
    /// the merge read copies, clearing the first parent's children and refilling them with the
    /// result loses nothing. That parent takes one row in the first list, with nulls in the others,
    /// and the other parents get no row.
    /// </summary>
    private void AddMergedChildren(IList<List<ChangeStateBase>> aligned, IList<ChangeStateBase> parents, List<ChangeStateBase>[] children, bool hasText)
    {
        List<ChangeStateBase> merged = hasText ? CompareText(children) : this.Compare(children);
        // A table group also gets its columns and rows rebuilt from the merged cells before its
        // children are replaced.
        if (parents[0] is GroupBase)
        {
            UpdateGroup(parents[0], merged);
        }

        CompositeNode4 parent = parents.Cast<CompositeNode4>().FirstOrDefault();
        if (parent != null)
        {
            parent.children.Clear();
            parent.children.AddRange(merged);
            aligned[0].Add(parent);
            for (int i = 1; i < aligned.Count; i++)
            {
                aligned[i].Add(null);
            }
        }
    }

    /// <summary>
    /// Same handling as Compare: any exception is logged and an empty list is returned.
    /// </summary>
    private List<ChangeStateBase> CompareText(List<ChangeStateBase>[] sources)
    {
        try
        {
            return AlignText(sources);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
        }

        return new List<ChangeStateBase>();
    }

    /// <summary>
    /// Every current child must be a BoxMetrics, since each is cast to one. Each round handles
    /// inserted runs, then cuts the current items of all sources to the shortest text among them. A
    /// longer item emits its first part and has the rest put back at its cursor, while an item of
    /// exactly that length is emitted and its cursor advances. For "Hello" against "He", both rows
    /// get "He" and the first source keeps "llo" for the next round, where the exhausted second
    /// source gets null.
    /// </summary>
    private static List<ChangeStateBase> AlignText(IList<List<ChangeStateBase>> sources)
    {
        int[] positions = new int[sources.Count];
        List<ChangeStateBase>[] aligned = CreateLists(positions.Length);
        while (true)
        {
            AddInsertedItems(aligned, sources, positions);
            // Unlike Align, this loop ends as soon as the first source is used up, so
            // sources[0][positions[0]] below is always in range.
            if (positions[0] >= sources[0].Count)
            {
                break;
            }

            int shortest = ((BoxMetrics)sources[0][positions[0]]).ItemName().Length;
            for (int i = 0; i < sources.Count; i++)
            {
                if (positions[i] < sources[i].Count && shortest > ((BoxMetrics)sources[i][positions[i]]).ItemName().Length)
                {
                    shortest = ((BoxMetrics)sources[i][positions[i]]).ItemName().Length;
                }
            }

            for (int j = 0; j < sources.Count; j++)
            {
                if (positions[j] < sources[j].Count)
                {
                    if (((BoxMetrics)sources[j][positions[j]]).ItemName().Length > shortest)
                    {
                        aligned[j].Add(CreateTextItem(((BoxMetrics)sources[j][positions[j]]).ItemName().Substring(0, shortest), sources[j][positions[j]]));
                        // The tail is inserted at the cursor and the original, now one place
                        // later, is removed, so the cursor points at the remainder; the source
                        // lists are changed in place.
                        sources[j].Insert(positions[j], CreateTextItem(((BoxMetrics)sources[j][positions[j]]).ItemName().Substring(shortest), sources[j][positions[j]]));
                        sources[j].RemoveAt(positions[j] + 1);
                    }
                    else
                    {
                        aligned[j].Add(sources[j][positions[j]]);
                        positions[j]++;
                    }
                }
                else
                {
                    aligned[j].Add(null);
                }
            }
        }

        return MergeAligned(aligned);
    }

    /// <summary>
    /// Each row here has at least one non-null entry, because inserted rows hold their item and
    /// every other row holds the first source's item. A row without a first-source entry takes its
    /// first non-null entry. Otherwise the first source's item is used, marked Deleted when any
    /// source's item in that row is Deleted.
    /// </summary>
    private static List<ChangeStateBase> MergeAligned(List<ChangeStateBase>[] aligned)
    {
        List<ChangeStateBase> result = new List<ChangeStateBase>();
        for (int row = 0; row < aligned[0].Count; row++)
        {
            if (aligned[0][row] == null)
            {
                int source = 0;
                while (aligned[source][row] == null)
                {
                    source++;
                }

                result.Add(aligned[source][row]);
            }
            else
            {
                for (int other = 0; other < aligned.Length; other++)
                {
                    if (aligned[other][row] != null && aligned[other][row].ChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted)
                    {
                        aligned[0][row].ChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
                    }
                }

                result.Add(aligned[0][row]);
            }
        }

        return result;
    }

    /// <summary>
    /// The new piece keeps the original's change type and its target, which must be a FontBase.
    /// </summary>
    private static ChangeStateBase CreateTextItem(string text, ChangeStateBase source)
    {
        return new ComparisonRunItem((FontBase)source.Target(), text, source.ChangeType());
    }

    /// <summary>
    /// Finds the largest Width and Level among the merged cells, which must all be SettingsBase2.
    /// It also lowers the group's Rows and Columns to the smallest Width and Level seen; they are
    /// never raised. For widths 2 and 4 with Rows at 3, Rows becomes 2, maxWidth becomes 4, and
    /// columns are built for indexes 2 to 4.
    /// </summary>
    private static void UpdateGroup(ChangeStateBase item, List<ChangeStateBase> cells)
    {
        GroupBase group = (GroupBase)item;
        int maxLevel = 0;
        int maxWidth = 0;
        foreach (SettingsBase2 cell in cells)
        {
            if (maxWidth < cell.Width())
            {
                maxWidth = cell.Width();
            }

            if (maxLevel < cell.Level())
            {
                maxLevel = cell.Level();
            }

            if (group.Rows() > cell.Width())
            {
                group.SetRows(cell.Width());
            }

            if (group.Columns() > cell.Level())
            {
                group.SetColumns(cell.Level());
            }
        }

        var fields = BuildColumns(cells, group, maxWidth);
        List<ItemListBase> items = BuildRows(cells, group, maxLevel);
        group.SetFields(fields.ToArray());
        group.SetItems(items.ToArray());
    }

    /// <summary>
    /// Appends null to every list except the one at index, so all aligned lists keep the same
    /// length after that one gained an item.
    /// </summary>
    private static void PadOthers(IList<List<ChangeStateBase>> aligned, int index)
    {
        for (int i = 0; i < aligned.Count; i++)
        {
            if (i != index)
            {
                aligned[i].Add(null);
            }
        }
    }

    /// <summary>
    /// Builds one column for each Width from group.Rows() up to maxWidth that has at least one
    /// cell. Indexes without cells are skipped, so in the example above index 3 is left out and two
    /// columns result.
    /// </summary>
    private static List<ItemNameBuilder> BuildColumns(List<ChangeStateBase> cells, GroupBase group, int maxWidth)
    {
        List<ItemNameBuilder> columns = new List<ItemNameBuilder>();
        for (int i = group.Rows(); i <= maxWidth; i++)
        {
            SpreadsheetColumn column = null;
            foreach (SettingsBase2 cell in cells)
            {
                if (cell.Width() == i)
                {
                    if (column == null)
                    {
                        // A column takes the default size of the group's existing field at that
                        // index, or 8.5 when the index lies beyond the current fields.
                        column = i < group.Fields().Length ? new SpreadsheetColumn(group.Fields()[i].DefaultSize()) : new SpreadsheetColumn(8.5);
                    }

                    column.AppendCell(cell);
                }
            }

            if (column != null)
            {
                columns.Add(column);
            }
        }

        return columns;
    }

    /// <summary>
    /// Same scheme as BuildColumns, grouped by Level from group.Columns() up to maxLevel.
    /// </summary>
    private static List<ItemListBase> BuildRows(List<ChangeStateBase> cells, GroupBase group, int maxLevel)
    {
        List<ItemListBase> rows = new List<ItemListBase>();
        for (int j = group.Columns(); j <= maxLevel; j++)
        {
            RowChangeInfo row = null;
            foreach (SettingsBase2 cell in cells)
            {
                if (cell.Level() == j)
                {
                    if (row == null)
                    {
                        // An index past the group's existing items falls back to a scale of 15.
                        row = j < group.Items().Length ? new RowChangeInfo(j, group.Items()[j].Scale()) : new RowChangeInfo(j, 15);
                    }

                    row.AddItem(cell);
                }
            }

            if (row != null)
            {
                rows.Add(row);
            }
        }

        return rows;
    }
}
