/*
 * Decides whether a table may be auto-fitted and, when it may, resizes its columns. ApplyLayout
 * runs the eligibility checks, and a table that fails them gets layout kind Exactly. A passing
 * table builds an instance holding its rows with cells and a column index list. AutoFitTable then
 * drives a RowLayoutWalker through repeated CellLayoutMeasure runs and stores the final layout
 * info on the table.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// This class automatically resizes a table until its nicely fitted.
/// </summary>
internal sealed class TableLayout
{
    #region Private members

    /// <summary>
    /// Taken from style property 5107 when only growing, otherwise from the existing layout info;
    /// empty when neither is present.
    /// </summary>
    private readonly ByteList mIndexes;

    /// <summary>
    /// A list of all rows that have cells.
    /// </summary>
    private readonly List<RowContent> mRows;

    /// <summary>
    /// Read from the document's compatibility settings and passed to both the walker and each
    /// measure run.
    /// </summary>
    private readonly bool mIsBreakOnBidiEquals;

    /// <summary>
    /// Initializes this algorithm to work with the specified table element.
    /// </summary>
    private TableLayout(Table table, bool growOnly)
    {
        ZenbeMex.Document doc = table.FetchDocument();
        mIsBreakOnBidiEquals = doc.GetSettings().Compatibility.IsBidiTableNestingLayout();

        // Collect all rows of the table that have cells.
        mRows = new List<RowContent>();
        foreach (Row row in table.Rows)
        {
            RowContent layout = new RowContent(row, growOnly);
            // Rows without cells are left out, so positions in mRows need not match row positions
            // in the table.
            if (layout.GetCells().Count > 0)
                mRows.Add(layout);
        }

        ByteList indexes = new ByteList();
        if (growOnly)
        {
            StyleContainer styleContainer = (StyleContainer)table.GetTableProperties().GetProperty(5107);
            if (styleContainer != null)
                indexes.AddAll(styleContainer.Indexes);
        }
        else
        {
            LinearIndexSet layoutInfo = table.GetTableProperties().GetLayoutInfo();
            if (layoutInfo != null)
                indexes.AddAll(layoutInfo.GetIndexes());
        }

        mIndexes = indexes;
    }

    /// <summary>
    /// Applies the auto-fit layout to the specified table when it is supported.
    /// </summary>
    internal static void ApplyLayout(Table table, bool growOnly)
    {
        // Unlikely situation. Nothing to fit.
        if (table.FirstRow == null)
            return;

        // Captured before the eligibility checks and reused below. A table that cannot be fitted
        // gets layout info created if needed and kind Exactly, as SetLayoutKind does.
        LinearIndexSet layoutInfo = table.GetTableProperties().GetLayoutInfo();

        if (!CanAutoFitTable(table))
        {
            if (layoutInfo == null)
            {
                layoutInfo = new LinearIndexSet();
                table.GetTableProperties().SetLayoutInfo(layoutInfo);
            }

            layoutInfo.SetKind(HeightRule2.Exactly);
            return;
        }

        // A fixed first row leaves the table untouched, without changing its layout kind.
        if (table.FirstRow.GetRowProperties().IsFixed())
            return;

        // These checks apply only to a table that already has layout info: its kind must be Auto,
        // and a non-growing pass skips fixed tables inside a text box.
        if (layoutInfo != null)
        {
            if (layoutInfo.GetKind() != HeightRule2.Auto)
            {
                SetUnsupported(table, StringTable.GetString(1247354372));
                return;
            }

            bool isFixedInTextBox = !table.AllowAutoFit && table.IsInTextBox();
            if (!growOnly && isFixedInTextBox)
            {
                SetUnsupported(table, StringTable.GetString(1247354327));
                return;
            }
        }

        TableLayout layoutAlgorithm = new TableLayout(table, growOnly);
        layoutAlgorithm.AutoFitTable(table);
    }

    /// <summary>
    /// Marks the specified table as not auto-fitted.
    /// </summary>
    internal static void ApplyAutoLayout(Table table)
    {
        SetLayoutKind(table, HeightRule2.Exactly);
    }

    /// <summary>
    /// Stores the specified layout kind on the table.
    /// </summary>
    private static void SetLayoutKind(Table table, HeightRule2 kind)
    {
        if (table.GetTableProperties().GetLayoutInfo() == null)
            table.GetTableProperties().SetLayoutInfo(new LinearIndexSet());
        table.GetTableProperties().GetLayoutInfo().SetKind(kind);
    }

    /// <summary>
    /// Returns true when the specified table can support automatic resizing.
    /// </summary>
    private static bool CanAutoFitTable(Table table)
    {
        Document doc = table.Document as ZenbeMex.Document;
        if (doc == null)
            return false;

        // The checks run in order and the first failure decides; eligibility comes before nesting,
        // settings, cells, merges and per-row data.
        if (!IsEligibleForLayout(table))
        {
            SetUnsupported(table, StringTable.GetString(1247354261));
            return false;
        }

        if (!table.AllowAutoFit && table.IsNested())
        {
            // A nested table that disallows auto-fit depends on its enclosing table, which must
            // have layout info with kind Auto.
            LinearIndexSet parentLayoutInfo = ((Table) table.GetAncestor(NodeType.Table)).GetTableProperties().GetLayoutInfo();
            if (parentLayoutInfo == null || parentLayoutInfo.GetKind() != HeightRule2.Auto)
            {
                SetUnsupported(table, StringTable.GetString(1247354193));
                return false;
            }
        }

        if (doc.GetSettings().DontGrowAutofitTables && table.AllowAutoFit)
        {
            SetUnsupported(table, StringTable.GetString(1247354148));
            return false;
        }

        if (!ContainsCells(table))
            return false;

        if (HasVerticalMerge(table))
        {
            SetUnsupported(table, StringTable.GetString(1247354082));
            return false;
        }

        if (HasInconsistentData(table))
            return false;

        return true;
    }

    private static bool HasVerticalMerge(Table table)
    {
        if (table.GetTableProperties().IsVerticallyMerged() || table.HasMergedRows())
            return true;

        foreach (Row row in table.Rows)
        foreach (Cell cell in row.Cells)
        {
            if (cell.GetCellProperties().IsVerticallyMerged())
                return true;
        }

        return false;
    }

    private static bool ContainsCells(Table table)
    {
        foreach (Row row in table.Rows)
        foreach (Cell cell in row.Cells)
        {
            // The first cell found ends the search; the loop does not use its value.
            _ = cell;
            return true;
        }

        return false;
    }

    private static bool HasInconsistentData(Table table)
    {
        Row firstRow = table.FirstRow;
        if (firstRow == null)
            return false;

        TableStyle tableStyle = table.Style as TableStyle;
        bool hasStyle = tableStyle != null && tableStyle.GetCellProperties().IsFormattingLocked();
        bool firstRowAllowsLeftCellSpacing = firstRow.HasCellSpacing();
        int firstRowLeftCellSpacing = firstRow.GetCellSpacing();

        foreach (Row row in table.Rows)
        {
            // Rows are limited to 63 cells; 64 or more rejects the table.
            if (row.Cells.Count >= 64)
            {
                SetUnsupported(table, string.Format(StringTable.GetString(1247354031), 64));
                return true;
            }

            // Every row must match the first row's cell-spacing flag and value.
            if ((firstRowAllowsLeftCellSpacing != row.HasCellSpacing()) || (firstRowLeftCellSpacing != row.GetCellSpacing()))
            {
                SetUnsupported(table, StringTable.GetString(1247353955));
                return true;
            }

            Cell lastMergeStartCell = null;
            foreach (Cell cell in row.Cells)
            {
                CellPropertyBag cellFormat = cell.GetCellProperties();

                // A cell with a nesting level of zero or below passes only as a continuation of a
                // horizontal merge already started in its row. Example: after a First cell that
                // passed, a Previous cell passes here; after a None cell it fails, because None
                // cleared the start.
                if (cellFormat.GetNestingLevel() <= 0)
                    if (cellFormat.GetHorizontalMerge() != CellMerge.Previous || lastMergeStartCell == null)
                    {
                        SetUnsupported(table, String.Format(StringTable.GetString(1247353883), cell));
                        return true;
                    }

                // The merge start is updated after the check, so each cell is judged against the
                // cells before it.
                switch (cellFormat.GetHorizontalMerge())
                {
                    case CellMerge.None:
                        lastMergeStartCell = null;
                        break;
                    case CellMerge.First:
                        lastMergeStartCell = cell;
                        break;
                    case CellMerge.Previous:
                        break;
                }

                if (cellFormat.IsFormattingLocked()) 
                    hasStyle = true;
            }
        }

        // Locked formatting, whether from the table style or any cell, cannot be combined with
        // cell spacing on the first row.
        if (hasStyle && firstRowAllowsLeftCellSpacing)
        {
            SetUnsupported(table, StringTable.GetString(1247351758));
            return true;
        }

        return false;
    }

    private void AutoFitTable(Table table)
    {
        bool handleBandedRows = false;

        bool shouldFillPreferredWidth = LayoutUtil.ShouldFillPreferredWidth(table);
        // Cell spacing is passed as -1 when the table does not allow it.
        int cellSpacing = table.AllowCellSpacing ? table.FirstRow.GetCellSpacing() : -1;

        RowLayoutWalker state = new RowLayoutWalker(GetIndexes(), mRows, cellSpacing, handleBandedRows,
            mIsBreakOnBidiEquals, shouldFillPreferredWidth);
        bool columnWidthsChanged = false;

        while (state.IsAutoFitting())
        {
            state.UpdateMacroParams();

            do
            {
                // The flag is never reset, so after the first change each outer pass runs exactly
                // one resize before consulting the walker again.
                columnWidthsChanged |= ResizeUsingMacros(table, state.GetCurrentInput());
            }
            while (!columnWidthsChanged && state.IsNextMacroStep());
        }

        // True only when the walker allowed no preferred-width expansion and no resize changed a
        // column width.
        bool changesMade = !state.AllowedPreferredWidthExpansion() && !columnWidthsChanged;
        LinearIndexSet layoutInfo = state.GetFinalLayoutInfo(table, changesMade);
        table.GetTableProperties().SetLayoutInfo(layoutInfo);
    }

    private bool ResizeUsingMacros(Table table, RowMeasureInput input)
    {
        int borderWidth = BorderUtil.GetBorderWidth(table);
        int availableWidth = BorderUtil.GetAvailableWidth(table, borderWidth);
        int leftIndent = PointConverter.ToTwips(table.LeftIndent);
        int cellSpacing = table.FirstRow.GetCellSpacing();
        int minCellWidth = 0;

        if (!table.Document.GetSettings().Compatibility.DontGrowTableWidthToFitBorders() && !table.IsNested())
        {
            Cell firstCell = table.FirstRow.FirstCell;

            // Example: a first-cell border width of 15 gives 30, so with a minimum cell width of
            // 20 the floor becomes 30; nested tables and the compatibility option keep it at 0.
            int minCellMargins = MathUtil.Multiply(BorderUtil.GetBorderWidth(firstCell), 2);

            minCellWidth = Math.Max(BorderUtil.GetMinCellWidth(firstCell), minCellMargins);
        }

        CellLayoutMeasure resizer = new CellLayoutMeasure(input, mIsBreakOnBidiEquals, availableWidth, minCellWidth,
            table.PreferredWidth, leftIndent, cellSpacing);

        resizer.Run();

        return resizer.HasChanged();
    }

    internal static bool IsEligibleForLayout(Table table)
    {
        NodeType nodeType = table.GetStory().NodeType;
        if (nodeType == NodeType.Comment)
            return false;

        // Only auto-fit or auto-width tables can be rejected here, when the first paragraph
        // reached through leading nested tables has exact height and the story is not a cell.
        // Other tables are eligible unless they sit in a comment.
        if (table.AllowAutoFit || table.PreferredWidth.IsAuto())
        {
            Paragraph firstPara = GetFirstTableContainedParaPropagating(table);
            return !(firstPara != null && nodeType != NodeType.Cell && HasExactRowHeight(firstPara));
        }

        return true;
    }

    private static Paragraph GetFirstTableContainedParaPropagating(Table table)
    {
        Node curNode = table;
        // Descends to the first child of the first row's first cell while the current node is a
        // table for which StartsWithTable holds; if the loop stops on a table, the result is null.
        while (curNode != null && curNode.NodeType == NodeType.Table && ((Table) curNode).StartsWithTable())
            curNode = ((Table)curNode).FirstRow.FirstCell.GetFirstChildNode();

        if (curNode == null || curNode.NodeType != NodeType.Paragraph)
            return null;

        return (Paragraph) curNode;
    }

    private static bool HasExactRowHeight(Paragraph paragraph)
    {
        return paragraph.GetFormatting(StyleFlags.Inherited).IsExactHeight();
    }

    private static void SetUnsupported(Table table, string message)
    {
    }

    private ByteList GetIndexes()
    {
        return mIndexes;
    }

    #endregion
}
