/*
 * Holds the changing layout state for a list of text labels. The column count, source alignment
 * and capacity are given at construction. Rows, offsets, margins, flags and the label list are
 * adjusted by callers as they go. Reset sets every adjustable value back to zero and gives it a
 * new empty list, so one instance can be reused across passes.
 */
using System.Collections.Generic;

[StringValue]
internal sealed class EncodingState
{
    private int capacity;

    private List<TextLabel> items;

    private int columns;

    private int rows;

    private int offsetX;

    private int offsetY;

    private int leftMargin;

    private int rightMargin;

    private int topMargin;

    private int bottomMargin;

    private int flags;

    private AlignmentKind4 source;

    /// <summary>
    /// Capacity is read only by GetRemaining. The source can be set only here because its setter is
    /// private. Reset leaves columns, source and capacity as they are.
    /// </summary>
    internal EncodingState(int columns, AlignmentKind4 source, int capacity)
    {
        SetColumns(columns);
        SetSource(source);
        SetItems(new List<TextLabel>());
        this.capacity = capacity;
    }

    internal List<TextLabel> GetItems()
    {
        return items;
    }

    internal void SetItems(List<TextLabel> value)
    {
        items = value;
    }

    internal int GetColumns()
    {
        return columns;
    }

    internal void SetColumns(int value)
    {
        columns = value;
    }

    internal int GetRows()
    {
        return rows;
    }

    internal void SetRows(int value)
    {
        rows = value;
    }

    internal int GetOffsetX()
    {
        return offsetX;
    }

    internal void SetOffsetX(int value)
    {
        offsetX = value;
    }

    internal int GetOffsetY()
    {
        return offsetY;
    }

    internal void SetOffsetY(int value)
    {
        offsetY = value;
    }

    internal int GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(int value)
    {
        leftMargin = value;
    }

    internal int GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(int value)
    {
        rightMargin = value;
    }

    internal int GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(int value)
    {
        topMargin = value;
    }

    internal int GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(int value)
    {
        bottomMargin = value;
    }

    internal int GetFlags()
    {
        return flags;
    }

    internal void SetFlags(int value)
    {
        flags = value;
    }

    internal AlignmentKind4 GetSource()
    {
        return source;
    }

    private void SetSource(AlignmentKind4 value)
    {
        source = value;
    }

    /// <summary>
    /// Returns capacity minus the top margin: capacity 100 with a top margin of 30 gives 70.
    /// Nothing clamps the result, so a top margin larger than the capacity gives a negative value.
    /// </summary>
    internal int GetRemaining()
    {
        return capacity - GetTopMargin();
    }

    internal void Reset()
    {
        SetFlags(0);
        SetOffsetY(0);
        SetOffsetX(0);
        SetRightMargin(0);
        SetTopMargin(0);
        SetLeftMargin(0);
        SetRows(0);
        SetBottomMargin(0);
        // A new list is assigned instead of clearing the old one, so a list handed out earlier by
        // GetItems keeps its labels.
        SetItems(new List<TextLabel>());
    }
}
