/*
 * Lays out a math array as a stack of rows, each row wrapping one item. When the node has one
 * column and its math object is an Array, RefreshStructure splits each row's cell at separator
 * texts. If any row yields more than one piece, the rows are rebuilt into a nested multi-column
 * MathArrayNode held in a single wrapper row. After arranging, a multi-column node with spare
 * width is centred by widening both margins equally.
 */
using System.Collections.Generic;

internal class MathArrayNode : MatrixLayout
{
    private float availableWidth;
    private float[] columnWidths;

    internal MathArrayNode(MathContext context, ZenbeMex.Math.OfficeMath officeMath) : this(context, officeMath, 1)
    {
    }

    internal MathArrayNode(MathContext context, ZenbeMex.Math.OfficeMath officeMath, int columnCount) : base(context, officeMath, columnCount)
    {
        SetAvailableWidth(0f);
        // Two entries, which GetTotalWidth adds together.
        SetColumnWidths(new float[2]);
    }

    internal override void ArrangeContent()
    {
        base.ArrangeContent();
        CenterContent();
    }

    protected override void RefreshStructure()
    {
        // Only single-column nodes are split; the nested matrix built by RebuildAsMatrix has more
        // than one column, so it is not split again.
        if (IsSingleLine())
        {
            SplitIntoColumns();
        }
        base.RefreshStructure();
    }

    /// <summary>
    /// Adds with no alignment; RebuildAsMatrix later turns None into Center.
    /// </summary>
    internal override void AddElement(FormFieldBase element)
    {
        AddItem(element, ColumnAlignment.None);
    }

    internal void AddItem(FormFieldBase element, ColumnAlignment alignment)
    {
        // An element that is already a row is added directly, and anything else is wrapped in a
        // new row owned by this node. The alignment is set on the row in both cases.
        MatrixRowLayout row = element as MatrixRowLayout;
        if (row == null)
        {
            row = new MatrixRowLayout(GetMathContext(), this, element.GetOfficeMath());
            row.AddChild(element);
        }
        row.SetDefaultAlignment(alignment);
        base.AddElement(row);
    }

    internal FormFieldBase GetFirstItem()
    {
        return GetItemAt(0);
    }

    internal FormFieldBase GetLastItem()
    {
        return GetItemAt(GetChildren().Count - 1);
    }

    /// <summary>
    /// Assumes each child is a MatrixRowLayout with at least one child; GetLastItem on an empty
    /// node asks for index -1.
    /// </summary>
    internal FormFieldBase GetItemAt(int index)
    {
        return ((MatrixRowLayout)GetChildren()[index]).GetChildren()[0];
    }

    private void SplitIntoColumns()
    {
        if (GetOfficeMath().GetMathObject().GetMathObjectType() != ZenbeMex.Math.MathObjectType.Array)
        {
            return;
        }

        // One segment list per row, in row order; columnCount ends as the largest piece count, and
        // never below 1.
        List<FormFieldBase>[] rowSegments = new List<FormFieldBase>[GetChildren().Count];
        int columnCount = 1;
        for (int i = 0; i < GetChildren().Count; i++)
        {
            rowSegments[i] = SplitRow((MatrixRowLayout)GetChildren()[i]);
            columnCount = System.Math.Max(rowSegments[i].Count, columnCount);
        }

        // No row was split, so the segment lists are dropped and each cell child's parent is set
        // back to its original cell.
        if (columnCount == 1)
        {
            foreach (FormFieldBase row in GetChildren())
            {
                foreach (FormFieldBase child in row.GetChildren()[0].GetChildren())
                {
                    child.SetParent(row.GetChildren()[0]);
                }
            }
        }
        else
        {
            RebuildAsMatrix(columnCount, rowSegments);
        }
    }

    /// <summary>
    /// Splits a row's first child at separator texts, which are dropped. Children a, sep, b, sep, c
    /// give [a], [b], [c]. A trailing separator leaves an empty last segment, and a row with no
    /// separator gives one segment holding all children.
    /// </summary>
    private List<FormFieldBase> SplitRow(MatrixRowLayout row)
    {
        FormFieldBase cell = row.GetChildren()[0];
        List<FormFieldBase> segments = new List<FormFieldBase>();
        FormFieldBase segment = new FormFieldBase(GetMathContext(), cell.GetOfficeMath());
        foreach (FormFieldBase child in cell.GetChildren())
        {
            MathTextLayout text = child as MathTextLayout;
            // && binds before ||, so a child stays in the segment when it is not text, or when its
            // text neither equals the table string nor contains '#'.
            if (text == null || text.GetText() != StringTable.GetString(1247081020) && !text.GetText().Contains("#"))
            {
                segment.AddElement(child);
            }
            else
            {
                segments.Add(segment);
                segment = new FormFieldBase(GetMathContext(), cell.GetOfficeMath());
            }
        }
        segments.Add(segment);
        return segments;
    }

    private void RebuildAsMatrix(int columnCount, List<FormFieldBase>[] rowSegments)
    {
        // The new node gets the full column count and zero spacing, and each row's pieces go into
        // one ArrayCellLayout.
        MathArrayNode matrix = new MathArrayNode(GetMathContext(), GetOfficeMath(), columnCount);
        matrix.SetSpacing(0f);
        for (int i = 0; i < GetChildren().Count; i++)
        {
            MatrixRowLayout row = (MatrixRowLayout)GetChildren()[i];
            ArrayCellLayout cell = new ArrayCellLayout(GetMathContext(), matrix, row.GetOfficeMath());
            ColumnAlignment alignment = row.GetDefaultAlignment() == ColumnAlignment.None ? ColumnAlignment.Center : row.GetDefaultAlignment();
            foreach (FormFieldBase segment in rowSegments[i])
            {
                cell.AddElement(segment);
            }
            matrix.AddItem(cell, alignment);
        }

        // The old rows are cleared only after the loop above has read them to build the cells.
        GetChildren().Clear();

        MatrixRowLayout wrapper = new MatrixRowLayout(GetMathContext(), this, GetOfficeMath());
        wrapper.AddChild(matrix);
        // Afterwards this node holds a single row containing the nested matrix.
        base.AddElement(wrapper);
    }

    private void CenterContent()
    {
        // Skipped for single-column nodes and when the content is wider than the available space.
        if (IsSingleLine() || GetAvailableWidth() < GetTotalWidth())
        {
            return;
        }

        float leftMargin = GetMargin(0);
        float rightMargin = GetMargin(1);
        // Half the leftover width goes to each side. Available 100 with content 40 and margins 10
        // and 10 gives 20 extra, so the margins become 30 and 30.
        float extra = (GetAvailableWidth() - GetTotalWidth() - leftMargin - rightMargin) / 2f;
        // A leftover width of zero or less leaves the margins unchanged.
        if (extra > 0f)
        {
            SetMargin(leftMargin + extra, float.NaN, 0);
            SetMargin(rightMargin + extra, float.NaN, 1);
        }
    }

    internal float GetAvailableWidth()
    {
        return availableWidth;
    }

    internal void SetAvailableWidth(float width)
    {
        availableWidth = width;
    }

    internal float[] GetColumnWidths()
    {
        return columnWidths;
    }

    internal void SetColumnWidths(float[] widths)
    {
        columnWidths = widths;
    }

    internal float GetTotalWidth()
    {
        return GetColumnWidths()[0] + GetColumnWidths()[1];
    }

    internal bool IsSingleLine()
    {
        return GetColumnCount() == 1;
    }
}
