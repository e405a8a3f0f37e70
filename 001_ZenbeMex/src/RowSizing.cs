/*
 * Summarizes a table row's horizontal sizing as a start width, an end width, one entry per cell or
 * horizontally merged group, and a running total. One constructor reads a Row and its properties,
 * and the other walks a TableCell node chain. Both seed the total from the start width's column
 * index and add each cell's width to it. SetStartWidth keeps the total in step with the start
 * value, and Equals and GetHashCode compare these members so two summaries can be tested for the
 * same sizing.
 */
using System;
using System.Collections.Generic;

internal sealed class RowSizing
{
    private readonly CellWidthInfo startWidth;

    private readonly CellWidthInfo endWidth;

    private int totalWidth;

    private readonly System.Collections.Generic.List<CellWidthInfo> cellWidths = new System.Collections.Generic.List<CellWidthInfo>();

    /// <summary>
    /// When e is set and the table is not from an RTF source, preferred width key 4251 is used,
    /// otherwise 4250.
    /// </summary>
    internal RowSizing(ZenbeMex.Tables.Row d, bool e)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076689991));
        }
        ZenbeMex.Tables.Row val = d;
        TableProperties val2 = val.GetRowProperties();
        bool flag = TableFormatter.IsRtfSource(d.ParentTable);
        ZenbeMex.Tables.PreferredWidth val3 = ((!e || flag) ? val2.GetPreferredWidthByKey(4250) : val2.GetPreferredWidthByKey(4251));
        int num = val2.GetTopCellMargin();
        // A top margin of zero or less drops the preferred width, and a positive percent value is
        // rebuilt with FromTwips from its raw number.
        if (num <= 0)
        {
            val3 = null;
        }
        else if (val3 != null && val3.IsPercent() && val3.GetRawValue() > 0)
        {
            val3 = ZenbeMex.Tables.PreferredWidth.FromTwips(val3.GetRawValue());
        }
        startWidth = new CellWidthInfo(num, val3);
        totalWidth = GetStartWidth().GetColumnIndex();
        ZenbeMex.Tables.Row obj = d;
        ZenbeMex.Tables.PreferredWidth val4 = obj.GetRowProperties().GetPreferredWidthByKey(4260);
        // The end width is not added to the total.
        endWidth = new CellWidthInfo(val2.GetBottomCellMargin(), val4);
        CellWidthInfo val5 = null;
        ZenbeMex.Tables.Row val6 = d;
        foreach (ZenbeMex.Tables.Cell cell in val6.Cells)
        {
            CellProperties val7 = cell.GetCellProperties();
            totalWidth += val7.GetWidth();
            ZenbeMex.Tables.CellMerge val8 = val7.GetHorizontalMerge();
            // A First cell opens a group, and each following Previous cell adds its width to that
            // group's column index instead of making a new entry; None closes the group. For
            // widths 100 First, 50 Previous and 70 None, the list gets two entries, the first
            // entry's index grows by 50, and the total grows by 220.
            switch (val8)
            {
                case ZenbeMex.Tables.CellMerge.None:
                    val5 = null;
                    cellWidths.Add(new CellWidthInfo(cell));
                    break;
                case ZenbeMex.Tables.CellMerge.First:
                    val5 = new CellWidthInfo(cell);
                    cellWidths.Add(val5);
                    break;
                case ZenbeMex.Tables.CellMerge.Previous:
                    // A Previous cell with no open group is kept as its own entry.
                    if (val5 != null)
                    {
                        val5.SetColumnIndex(val5.GetColumnIndex() + val7.GetWidth());
                        break;
                    }
                    cellWidths.Add(new CellWidthInfo(cell));
                    break;
                default:
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2076982079));
            }
        }
    }

    internal RowSizing(TableCell d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076689994));
        }
        startWidth = new CellWidthInfo(d.GetWidthValue(), d.GetWidthUnit());
        totalWidth = GetStartWidth().GetColumnIndex();
        endWidth = new CellWidthInfo(d.GetSpacingValue(), d.GetSpacingUnit());
        TableCellNode val = d.GetFirstCell();
        // Walks from the first node through GetPreviousNode until null or an end marker, adding
        // each node's right margin to the total.
        while (val != null && !val.IsEndMarker())
        {
            int num = val.GetRightMargin();
            totalWidth += num;
            CellFormat2 val2 = val.GetCellFormat();
            CellWidthInfo val3 = new CellWidthInfo(num, val2.GetPreferredWidth(), val.GetLayoutCache());
            val3.SetVerticalMergeContinuation(val2.IsMergedWithPrevious());
            // A cell without a preferred width is flagged as using the default width.
            val3.SetDefaultWidth(!val2.HasPreferredWidth());
            cellWidths.Add(val3);
            val = val.GetPreviousNode();
        }
    }

    internal CellWidthInfo GetStartWidth()
    {
        return startWidth;
    }

    /// <summary>
    /// Shifts the total by the change: with start 120 and total 1000, SetStartWidth(80) leaves a
    /// total of 960. Setting zero while a positive preferred width is present resets that width to
    /// Auto.
    /// </summary>
    internal void SetStartWidth(int d)
    {
        int num = GetStartWidth().GetColumnIndex();
        if (d == 0 && GetStartWidth().GetPreferredWidth().GetRawValue() > 0)
        {
            GetStartWidth().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.Auto);
        }
        GetStartWidth().SetColumnIndex(d);
        SetTotalWidth(GetTotalWidth() + (d - num));
    }

    internal CellWidthInfo GetEndWidth()
    {
        return endWidth;
    }

    internal int GetTotalWidth()
    {
        return totalWidth;
    }

    internal void SetTotalWidth(int d)
    {
        totalWidth = d;
    }

    internal System.Collections.Generic.IList<CellWidthInfo> GetCellWidths()
    {
        return cellWidths;
    }

    /// <summary>
    /// Both this and GetLastCell throw ArgumentOutOfRangeException when no cells were collected.
    /// </summary>
    internal CellWidthInfo GetFirstCell()
    {
        return cellWidths[0];
    }

    internal CellWidthInfo GetLastCell()
    {
        return cellWidths[cellWidths.Count - 1];
    }

    /// <summary>
    /// Start and end go through object.Equals, so two null members count as equal; cell entries are
    /// compared in order.
    /// </summary>
    private bool HasSameWidths(RowSizing d)
    {
        if (!object.Equals(GetStartWidth(), d.GetStartWidth()))
        {
            return false;
        }
        if (!object.Equals(GetEndWidth(), d.GetEndWidth()))
        {
            return false;
        }
        if (GetTotalWidth() != d.GetTotalWidth())
        {
            return false;
        }
        if (GetCellWidths().Count != d.GetCellWidths().Count)
        {
            return false;
        }
        for (int i = 0; i < GetCellWidths().Count; i++)
        {
            if (!object.Equals(GetCellWidths()[i], d.GetCellWidths()[i]))
            {
                return false;
            }
        }
        return true;
    }

    public override bool Equals(object d)
    {
        if (d == null)
        {
            return false;
        }
        if (this == d)
        {
            return true;
        }
        if (d.GetType() != GetType())
        {
            return false;
        }
        return HasSameWidths((RowSizing)d);
    }

    /// <summary>
    /// The total is left out of the hash, which still agrees with Equals because equal summaries
    /// share every hashed member.
    /// </summary>
    public override int GetHashCode()
    {
        int num = ((startWidth != null) ? startWidth.GetHashCode() : 0);
        if (endWidth != null)
        {
            num = num * 397 ^ endWidth.GetHashCode();
        }
        foreach (CellWidthInfo item in cellWidths)
        {
            num = num * 397 ^ item.GetHashCode();
        }
        return num;
    }
}
