/*
 * Tracks which cell wrapper elements are open while paragraphs and tables are visited. It writes a
 * start element when a cell with properties becomes an ancestor, and the matching end element when
 * that cell is left. A stack holds one NodeFrame per table nesting level, and each frame holds the
 * chain of cell states open at that level. EnterParagraph and EnterTable look up the cell state at
 * a position, compare its parent chain with the top frame, close rows that no longer apply and
 * open the rest. ExitTable pops the frame its EnterTable pushed.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Keeps the stack of parent cell frames while walking paragraphs inside nested tables.
/// </summary>
internal sealed class ParagraphBorderWalker
{
    internal ParagraphBorderWalker(
        INodeVisitor3 options,
        ListOverrideCollection sourceCollector,
        bool insideBorders,
        HtmlParagraphExporter tablePlacementMeasurer)
    {
        mOptions = options;
        mSourceCollector = sourceCollector;
        mParentRowsStack = new Stack<NodeFrame>();
        // This base frame is never popped (see PopStack), so CurrentStack always has a frame to
        // peek.
        mParentRowsStack.Push(new NodeFrame());
        mInsideBorders = insideBorders;
        mTablePlacementMeasurer = tablePlacementMeasurer;
    }

    internal void EnterParagraph(Paragraph paragraph)
    {
        StartTable(paragraph.GetParagraphBreak().GetPosition());
    }

    internal void ExitParagraph(Paragraph paragraph)
    {
        // At a section end, every row open at the current level is closed, so no wrapper spans two
        // sections.
        if (paragraph.IsEndOfSection)
            FlushTopFrame();
    }

    internal void EnterTable(Table nextTable)
    {
        // Outer cell wrappers are aligned to the table's first node before the table's own frame
        // is pushed; a table with no rows skips this but still gets a frame.
        if (nextTable.FirstRow != null)
        {
            int tableStart = nextTable.FirstRow.GetFirstNode().GetRange().GetStart();
            StartTable(tableStart);
        }
        mParentRowsStack.Push(new NodeFrame());
    }

    internal void ExitTable(Table lastTable)
    {
        // Rows opened inside the table are closed before its frame is dropped, so their end
        // elements come before the outer level resumes.
        this.FlushTopFrame();
        PopStack();
    }

    internal void FlushTopFrame()
    {
        CloseRows(CurrentStack.GetCount());
    }

    internal void FlushAllFrames()
    {
        // The count is read once; the last pass flushes the base frame, which PopStack leaves in
        // place.
        int count = mParentRowsStack.Count;
        for (int i = 0; i < count; i++)
        {
            FlushTopFrame();
            PopStack();
        }
    }

    #region Private functions.

    private void PopStack()
    {
        // Don't remove the last element.
        if (mParentRowsStack.Count > 1)
            mParentRowsStack.Pop();
    }

    private void StartTable(int tableStart)
    {
        // Same innermost row as last time, so there is nothing to open or close.
        if (IsCurrentRow(tableStart))
            return;

        CellFormatState row = mSourceCollector.GetByPosition(tableStart);

        if (row != null)
        {
            NodeFrame parentRows = GetAllParentRows(row);

            int commonCount = CurrentStack.GetCommonCount(parentRows);

            // Pending exporter output is flushed before any end element is written.
            mTablePlacementMeasurer.FlushPending();

            // Rows above the common count are popped and closed, newest first.
            CloseRows(CurrentStack.GetCount() - commonCount);

            for (int i = commonCount; i < parentRows.GetCount(); i++)
            {
                CellFormatState parentRow = parentRows[i];
                // A row already open in an outer frame is not opened again at this level.
                if (!AlreadyAdded(parentRow))
                    AddAncestorRow(parentRow);
            }
        }
        else
        {
            // A position with no cell state is outside every cell, so this level's rows are
            // closed.
            FlushTopFrame();
        }
    }

    private bool AlreadyAdded(CellFormatState parentRow)
    {
        foreach (NodeFrame stack in mParentRowsStack)
        {
            if (stack.Contains(parentRow))
                return true;
        }
        return false;
    }

    private void AddAncestorRow(CellFormatState ancestorRow)
    {
        CurrentStack.Push(ancestorRow);

        // The row is pushed even without properties to keep the chain aligned; CloseRow applies
        // the same test, so only rows that got an element get an end.
        if (HasProperties(ancestorRow))
            WriteParentRow(ancestorRow);
    }

    private NodeFrame GetAllParentRows(CellFormatState row)
    {
        NodeFrame parentRows = new NodeFrame();
        parentRows.Prepend(row);
        // Follows the merge state as a parent position until it is zero or less, prepending each
        // row so the outermost comes first. Example: a row with merge state 10, whose parent at 10
        // has merge state 0, gives [parent, row].
        while (row.GetMergeState() > 0)
        {
            row = mSourceCollector.GetByPosition(row.GetMergeState());
            parentRows.Prepend(row);
        }
        return parentRows;
    }

    private bool IsCurrentRow(int position)
    {
        return CurrentStack.GetCount() != 0 && CurrentStack.Peek().GetCellIndex() == position;
    }

    private static bool HasProperties(CellFormatState row)
    {
        return row.GetCellProperties().GetCount() > 0;
    }

    private void CloseRows(int count)
    {
        for (int i = 0; i < count; ++i)
            CloseRow(CurrentStack.Pop());
    }

    /// <summary>
    /// Opens the wrapper element for a cell and applies its border and padding properties.
    /// </summary>
    private void WriteParentRow(CellFormatState row)
    {
        // Any value other than None, Double or Single writes nothing and applies no properties;
        // CloseRow's switch likewise writes no end for it.
        switch (row.GetVerticalMerge())
        {
            case BorderType2.None:
            case BorderType2.Double:
                mOptions.GetRoot().WriteStartElement(StringTable.Get(1247037694));
                break;
            case BorderType2.Single:
                mOptions.GetRoot().WriteStartElement(StringTable.Get(1247609090));
                break;
            default:
                return;
        }

        PropertyBag7 properties = CreateBorderProperties(row, mInsideBorders);
        mOptions.GetContext().ApplyProperties(properties);
    }

    private void CloseRow(CellFormatState row)
    {
        if (!HasProperties(row))
            return;

        switch (row.GetVerticalMerge())
        {
            case BorderType2.None:
            case BorderType2.Double:
                mOptions.GetRoot().WriteEndElement(StringTable.Get(1247037694));
                break;
            case BorderType2.Single:
                mOptions.GetRoot().WriteEndElement(StringTable.Get(1247609090));
                break;
        }
    }

    private static PropertyBag7 CreateBorderProperties(CellFormatState row, bool insideBorders)
    {
        // Borders are read by wrapping the cell properties in a ParagraphFormat.
        ParagraphFormat format = new ParagraphFormat(row.GetCellProperties(), null);
        PropertyBag7 properties = new PropertyBag7();
        BorderApplier.Apply(properties, format.Borders, insideBorders);
        AddPaddings(row, properties);
        return properties;
    }

    private static void AddPaddings(CellFormatState row, PropertyBag7 properties)
    {
        // All four paddings are converted to points and set in that unit.
        properties.SetLength(StringTable.Get(1247615929), UnitConverter4.ToPoints(row.GetCellProperties().GetLeftPadding()), LengthUnit.Point);
        properties.SetLength(StringTable.Get(1247615912), UnitConverter4.ToPoints(row.GetCellProperties().GetRightPadding()), LengthUnit.Point);
        properties.SetLength(StringTable.Get(1247615968), UnitConverter4.ToPoints(row.GetCellProperties().GetTopPadding()), LengthUnit.Point);
        properties.SetLength(StringTable.Get(1247618061), UnitConverter4.ToPoints(row.GetCellProperties().GetBottomPadding()), LengthUnit.Point);
    }

    private NodeFrame CurrentStack
    {
        get { return mParentRowsStack.Peek(); }
    }

    #endregion
    #region Fields.

    [ZenbeMex.XAttr.Ref]
    private readonly INodeVisitor3 mOptions;
    private readonly ListOverrideCollection mSourceCollector;
    private readonly Stack<NodeFrame> mParentRowsStack;
    private readonly bool mInsideBorders;
    private readonly HtmlParagraphExporter mTablePlacementMeasurer;

    #endregion
}
