/*
 * Merges a second table's rows into the first. Each row is reduced to a hash of its text, and rows
 * equal at both ends are set aside. emx.bbzr diffs the rest into hunks: pure deletions and
 * insertions fill two row lists, and mixed hunks go to TableRowComparer. A final walk over both
 * tables handles deleted rows and clones inserted rows into table1. It pairs the remaining rows
 * for RowMerger, first moving floating-row settings onto paragraphs when only table1's row floats.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class TableMerger2
{
    readonly ComparerOptions comparerOptions;

    /// <summary>
    /// Private; MergeTables is the entry point and passes the same options object here and to
    /// Merge.
    /// </summary>
    TableMerger2(ComparerOptions comparerOptions)
    {
        this.comparerOptions = comparerOptions;
    }

    internal static void MergeTables(Table table1, Table table2, ComparerOptions options)
    {
        var merger = new TableMerger2(options);
        merger.Merge(table1, table2, options);
    }

    void Merge(Table table1, Table table2, ComparerOptions options)
    {
        // A vertical-merge mismatch in either direction is only logged, and the merge goes on.
        if (!HasMatchingVerticalMerges(table1, table2) || !HasMatchingVerticalMerges(table2, table1))
        {
            DebugTrace.WriteLog(StringTable2.Lookup(-2076785785));
        }

        var hashes1 = GetRowHashes(table1);
        var hashes2 = GetRowHashes(table2);
        var prefix = CountCommonPrefix(hashes1, hashes2);
        var suffix = CountCommonSuffix(hashes1, hashes2);

        List<DiffHunk> ops;
        // Example: hashes [1,2,3] and [1,5,3] give prefix 1 and suffix 1. Only [2] and [5] are
        // diffed, and each hunk's ebly and eblz are shifted by 1 to index the full tables.
        if (prefix > 0 || suffix > 0)
        {
            var middle1 = hashes1.Length - prefix - suffix;
            var middle2 = hashes2.Length - prefix - suffix;
            // Prefix and suffix are counted separately and can overlap: [7,7] against [7] gives 1
            // and 1, so middle1 is 0 and the whole arrays are diffed.
            if (middle1 > 0 && middle2 > 0)
            {
                var part1 = new int[middle1];
                Array.Copy(hashes1, prefix, part1, 0, middle1);
                var part2 = new int[hashes2.Length - prefix - suffix];
                Array.Copy(hashes2, prefix, part2, 0, middle2);
                ops = emx.bbzr(part1, part2, null, null, comparerOptions.cxaa.fcnt);
                foreach (var hunk in ops)
                {
                    hunk.ebly += prefix;
                    hunk.eblz += prefix;
                }
            }
            else
            {
                ops = emx.bbzr(hashes1, hashes2, null, null, comparerOptions.cxaa.fcnt);
            }
        }
        else
        {
            ops = emx.bbzr(hashes1, hashes2, null, null, comparerOptions.cxaa.fcnt);
        }

        var insertedRows = new List<Row>();
        var deletedRows = new List<Row>();
        foreach (var hunk in ops)
        {
            // ebmd hunks delete ebma rows of table1 starting at ebly, and ebmc hunks insert ebmb
            // rows of table2 starting at eblz. Any other hunk gathers both sides for
            // TableRowComparer along with the two lists.
            if (hunk.ebmd())
            {
                for (var i = 0; i < hunk.ebma; i++)
                {
                    deletedRows.Add(table1.Rows[hunk.ebly + i]);
                }
            }
            else if (hunk.ebmc())
            {
                for (var i = 0; i < hunk.ebmb; i++)
                {
                    insertedRows.Add(table2.Rows[hunk.eblz + i]);
                }
            }
            else
            {
                var oldRows = new List<Row>();
                var newRows = new List<Row>();

                for (var i = 0; i < hunk.ebma; i++)
                {
                    oldRows.Add(table1.Rows[hunk.ebly + i]);
                }

                for (var i = 0; i < hunk.ebmb; i++)
                {
                    newRows.Add(table2.Rows[hunk.eblz + i]);
                }

                TableRowComparer.CompareTables(oldRows, newRows, insertedRows, deletedRows, options);
            }
        }

        // Each pass uses up either one table1 row alone (deleted, or table2 already finished) or
        // one row from each table. List.Contains scans the whole list on every check.
        int index1;
        int index2;
        for (index1 = 0, index2 = 0; index1 < table1.Rows.Count || index2 < table2.Rows.Count;)
        {
            Row row1 = null;
            if (index1 < table1.Rows.Count)
            {
                row1 = table1.Rows[index1];
                if (deletedRows.Contains(row1))
                {
                    FieldContentMerger.ProcessNodeSafe(row1, comparerOptions);
                    index1++;
                    continue;
                }

                if (index2 >= table2.Rows.Count)
                {
                    FieldContentMerger.ProcessNodeSafe(row1, comparerOptions);
                    index1++;
                    continue;
                }
            }

            // index2 is in range here: if table1 still has rows but table2 does not, the branch
            // above has already continued.
            var row2 = table2.Rows[index2];
            if (insertedRows.Contains(row2))
            {
                var clone = (Row)FieldContentMerger.CloneNode(row2, comparerOptions, true);
                if (row1 != null)
                {
                    row1.fgzc(clone);
                }
                else
                {
                    // In this append case the clone becomes table1.Rows[index1], so advancing both
                    // indices keeps them aligned.
                    table1.AppendChild(clone);
                }

                lwa.csxa(clone, row2);
                index1++;
                index2++;
                continue;
            }

            if (row1.fiuj().IsFloating() && !row2.fiuj().IsFloating())
            {
                MoveFloatingToParagraphs(row1);
            }

            lwa.csxa(row1, row2, comparerOptions);

            DebugTrace.IncreaseIndent();
            RowMerger.MergeRows(row1, row2, comparerOptions);
            DebugTrace.DecreaseIndent();

            index1++;
            index2++;
        }
    }

    /// <summary>
    /// Returns number of consequental equal cells starting from the beginning.
    /// </summary>
    static int CountCommonPrefix(int[] array1, int[] array2)
    {
        var k = 0;
        for (; k < array1.Length && k < array2.Length; k++)
        {
            if (array1[k] != array2[k])
            {
                break;
            }
        }

        return k;
    }

    /// <summary>
    /// Returns number of consequental equal cells starting from the end.
    /// </summary>
    static int CountCommonSuffix(int[] array1, int[] array2)
    {
        var k = 0;
        for (; array1.Length - 1 - k >= 0 && array2.Length - 1 - k >= 0; k++)
        {
            if (array1[array1.Length - 1 - k] != array2[array2.Length - 1 - k])
            {
                break;
            }
        }

        return k;
    }

    /// <summary>
    /// Vertical cells merge can be continued or start on Diff.
    /// </summary>
    static bool HasMatchingVerticalMerges(Table table1, Table table2)
    {
        // Every cell whose agvs() differs from dqm.anht needs a table2 cell at row index fiui()
        // and cell index fist() with an equal value. A missing row or cell also fails.
        foreach (Row row in table1.Rows)
        {
            foreach (Cell cell in row.Cells)
            {
                if (cell.fisv().agvs() != dqm.anht)
                {
                    if (table2.Rows.Count <= row.fiui())
                    {
                        return false;
                    }

                    if (table2.Rows[row.fiui()].Cells.Count <= cell.fist())
                    {
                        return false;
                    }

                    if (table2.Rows[row.fiui()].Cells[cell.fist()].fisv().agvs() != cell.fisv().agvs())
                        return false;
                }
            }
        }

        return true;
    }

    static int[] GetRowHashes(Table table)
    {
        var result = new int[table.Rows.Count];
        for (var i = 0; i < table.Rows.Count; i++)
        {
            // The Row can contain numbers with level marks inserted by numbering.
            // We cannot get list markers properly without using Layout Engine.
            // Most likely Hash Codes are the same for semantically equal rows. use text will be enough in most cases.
            result[i] = table.Rows[i].GetText().Replace(ControlChar.Cell, string.Empty)
                .GetHashCode();
        }

        return result;
    }

    static void MoveFloatingToParagraphs(Row row)
    {
        var properties = row.fiuj();
        if (!properties.IsFloating())
        {
            return;
        }

        // Every paragraph in the row gets property 1340 set to WrapType.Square before any other
        // value is copied.
        SetParagraphProperty(row, 1340, WrapType.Square);
        var removeFromRow = false;
        // If 4190 is present, its value plus one goes to paragraph property 1302 (2 becomes 3),
        // and the moves below then also remove their row properties. Without 4190 they copy and
        // leave the row as is. The value must be a boxed int for the cast.
        if (properties.bfwa(4190))
        {
            removeFromRow = true;
            int value = (int)properties.bvuh(4190) + 1;
            SetParagraphProperty(row, 1302, value);
            row.fiuj().bfvw(4190);
        }

        MoveRowProperty(row, 4210, 1500, removeFromRow);
        MoveRowProperty(row, 4180, 1290, removeFromRow);
        MoveRowProperty(row, 4200, 1300, removeFromRow);
        MoveRowProperty(row, 4150, 1320, removeFromRow);
        MoveRowProperty(row, 4160, 1330, removeFromRow);
    }

    /// <summary>
    /// A missing row property leaves both the row and its paragraphs unchanged.
    /// </summary>
    static void MoveRowProperty(Row row, int rowKey, int paragraphKey, bool removeFromRow)
    {
        var properties = row.fiuj();
        if (!properties.bfwa(rowKey))
        {
            return;
        }

        var value = properties.bvuh(rowKey);
        SetParagraphProperty(row, paragraphKey, value);
        if (removeFromRow)
        {
            row.fiuj().bfvw(rowKey);
        }
    }

    /// <summary>
    /// A row with no paragraphs is left unchanged.
    /// </summary>
    static void SetParagraphProperty(Row row, int key, object value)
    {
        foreach (Paragraph paragraph in row.GetChildNodes(NodeType.Paragraph, true))
        {
            paragraph.fhfa()
                .bvuf(key, value);
        }
    }
}
