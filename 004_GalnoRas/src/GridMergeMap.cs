/*
 * Builds a byte matrix comparing two row lists and two column lists, where index 0 of each array
 * is the first side and index 1 the second. A null entry marks an item as missing from that side,
 * and BuildConflictMatrix stamps the whole row or column; cells hit from both sides become 3. The
 * range helpers return consecutive index lists sized from the first-side counts.
 */
using System.Collections.Generic;

internal sealed class GridMergeMap
{
    private readonly List<ItemNameBuilder>[] rowItems;

    private readonly List<ItemListBase>[] columnItems;

    internal GridMergeMap(List<ItemNameBuilder>[] pages, List<ItemListBase>[] cells)
    {
        rowItems = pages;
        columnItems = cells;
    }

    /// <summary>
    /// The matrix size comes from the first-side lists, so the second-side lists need at least as
    /// many entries. When both sides are null at an index, only the first-side mark is applied.
    /// </summary>
    internal byte[,] BuildConflictMatrix()
    {
        byte[,] array = new byte[rowItems[0].Count, columnItems[0].Count];
        for (int i = 0; i < rowItems[0].Count; i++)
        {
            if (rowItems[0][i] == null)
            {
                this.MarkRowMissingInFirst(ref array, i);
            }
            else if (rowItems[1][i] == null)
            {
                MarkRowMissingInSecond(ref array, i);
            }
        }

        for (int j = 0; j < columnItems[0].Count; j++)
        {
            if (columnItems[0][j] == null)
            {
                MarkColumnMissingInFirst(ref array, j);
            }
            else if (columnItems[1][j] == null)
            {
                MarkColumnMissingInSecond(ref array, j);
            }
        }

        return array;
    }

    private void MarkRowMissingInFirst(ref byte[,] columns, int lineNumber)
    {
        for (int i = 0; i < columnItems[0].Count; i++)
        {
            columns[lineNumber, i] = (byte)((columns[lineNumber, i] == 0 || columns[lineNumber, i] == 1) ? 1u : 3u);
        }
    }

    private void MarkRowMissingInSecond(ref byte[,] columns, int lineNumber)
    {
        for (int i = 0; i < columnItems[0].Count; i++)
        {
            columns[lineNumber, i] = (byte)((columns[lineNumber, i] == 0 || columns[lineNumber, i] == 2) ? 2u : 3u);
        }
    }

    /// <summary>
    /// Rows are marked before columns, so a cell set to 2 by a row pass becomes 3 here, while a
    /// cell already at 1 stays 1.
    /// </summary>
    private void MarkColumnMissingInFirst(ref byte[,] columns, int lineNumber)
    {
        for (int i = 0; i < rowItems[0].Count; i++)
        {
            columns[i, lineNumber] = (byte)((columns[i, lineNumber] == 0 || columns[i, lineNumber] == 1) ? 1u : 3u);
        }
    }

    private void MarkColumnMissingInSecond(ref byte[,] columns, int lineNumber)
    {
        for (int i = 0; i < rowItems[0].Count; i++)
        {
            columns[i, lineNumber] = (byte)((columns[i, lineNumber] == 0 || columns[i, lineNumber] == 2) ? 2u : 3u);
        }
    }

    internal List<int> GetColumnRange(int page)
    {
        int count = columnItems[0].Count;
        return CreateRange(page, count);
    }

    internal List<int> GetRowRange(int column)
    {
        int count = rowItems[0].Count;
        return CreateRange(column, count);
    }

    /// <summary>
    /// Returns start through start+count-1: start 3 with count 2 gives [3, 4], and a count of 0
    /// gives an empty list.
    /// </summary>
    private static List<int> CreateRange(int start, int count)
    {
        List<int> list = new List<int>();
        for (int i = start; i < start + count; i++)
        {
            list.Add(i);
        }

        return list;
    }
}
