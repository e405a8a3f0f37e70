/*
 * Turns a range keyword into a walk of cells that starts at the field's current cell and runs in
 * one direction. TryCreate upper-cases the text and compares it with three string-table keywords
 * for each direction. On a match it builds the walk. If there is no current cell, or the walk
 * would start at an edge, it returns an error or a zero result instead. Enumeration is handed to
 * CellEnumerators, which reads the cursor and direction back through GetSource and GetDirection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Tables;

internal sealed class CellSequence : ICellWalk, IEnumerable<Cell>
{
    private CellSequence(CellCursor cursor, Direction direction)
    {
        mCursor = cursor;
        mDirection = direction;
    }

    /// <summary>
    /// Returning null with a non-null walk means success. Returning null with a null walk means the
    /// text is not one of these keywords, so the caller can try other forms.
    /// </summary>
    internal static FieldValueBase TryCreate(FieldContext2 context, string range, out ICellWalk walk)
    {
        walk = null;
        // Upper-casing makes the comparison ignore case.
        string value = range.ToUpper();

        Direction direction;
        if (value == StringTable.Get(1247239164) || value == StringTable.Get(1247239096) || value == StringTable.Get(1247239074))
            direction = Direction.Above;
        else if (value == StringTable.Get(1247239140) || value == StringTable.Get(1247239120) || value == StringTable.Get(1247239069))
            direction = Direction.Below;
        else if (value == StringTable.Get(1247239144) || value == StringTable.Get(1247239093) || value == StringTable.Get(1247239035))
            direction = Direction.Left;
        else if (value == StringTable.Get(1247239116) || value == StringTable.Get(1247239048) || value == StringTable.Get(1247239019))
            direction = Direction.Right;
        else
            return null;

        if (context.GetCell() == null)
            return new ErrorResult(StringTable.Get(1247239013));

        CellCursor cursor = new CellCursor(context.GetCell());
        // Above and Left fail with an error when they start in the first row or column, while
        // Below and Right at the last row or column return numeric zero.
        switch (direction)
        {
            case Direction.Above:
                if (cursor.IsInFirstRow())
                    return new ErrorResult(StringTable.Get(1247238981));
                break;
            case Direction.Below:
                if (cursor.IsInLastRow())
                    return new NumericFormat(0d);
                break;
            case Direction.Left:
                if (cursor.IsInFirstColumn())
                    return new ErrorResult(StringTable.Get(1247238981));
                break;
            case Direction.Right:
                if (cursor.IsInLastColumn())
                    return new NumericFormat(0d);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        walk = new CellSequence(cursor, direction);
        return null;
    }

    public IEnumerator<Cell> GetEnumerator()
    {
        return CellEnumerators.EnumerateCells(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    bool ICellWalk.IsRange()
    {
        return false;
    }

    bool ICellWalk.IsBookmark()
    {
        return false;
    }

    /// <summary>
    /// No fixed start or end cell is exposed, since the walk is defined only by its source cursor
    /// and direction.
    /// </summary>
    CellCursor ICellWalk.GetStartCell()
    {
        return null;
    }

    CellCursor ICellWalk.GetEndCell()
    {
        return null;
    }

    /// <summary>
    /// An empty vertical walk gives numeric zero and an empty horizontal walk gives Outcomes.Blank.
    /// </summary>
    FieldValueBase ICellWalk.GetEmptyValue()
    {
        switch (GetResultKind())
        {
            case ResultKind2.Horizontal:
                return Outcomes.Blank;
            case ResultKind2.Vertical:
                return new NumericFormat(0d);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    bool ICellWalk.HasExplicitCells()
    {
        return false;
    }

    internal CellCursor GetSource()
    {
        return mCursor;
    }

    internal Direction GetDirection()
    {
        return mDirection;
    }

    /// <summary>
    /// Above and Below map to the vertical axis, Left and Right to the horizontal one.
    /// </summary>
    private ResultKind2 GetResultKind()
    {
        switch (GetDirection())
        {
            case Direction.Above:
            case Direction.Below:
                return ResultKind2.Vertical;
            case Direction.Left:
            case Direction.Right:
                return ResultKind2.Horizontal;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CellCursor mCursor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Direction mDirection;
}
