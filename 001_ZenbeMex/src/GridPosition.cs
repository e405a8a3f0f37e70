/*
 * A mutable integer X/Y value that is equal to another when both coordinates match. Its + and -
 * operators shift a position by a FieldLayoutInfo's width and height.
 */
using System;
using System.Diagnostics;

internal struct GridPosition : IEquatable<GridPosition>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_x;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly GridPosition Zero;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly GridPosition Invalid;

    public GridPosition(int x, int y)
    {
        // Assigning a zeroed value first gives every field a value before the setters run, which a
        // struct constructor needs before it may call instance methods.
        this = new GridPosition();
        SetX(x);
        SetY(y);
    }

    public bool IsEmpty()
    {
        // True only at (0, 0), which is also default(GridPosition).
        return GetX() == 0 && GetY() == 0;
    }

    public int GetX()
    {
        return m_x;
    }

    public void SetX(int x)
    {
        m_x = x;
    }

    public int GetY()
    {
        return m_y;
    }

    public void SetY(int y)
    {
        m_y = y;
    }

    public static GridPosition operator +(GridPosition pt, FieldLayoutInfo sz)
    {
        // Example: (3, 4) plus a layout of width 10 and height 2 gives (13, 6), and minus gives
        // (-7, 2).
        return new GridPosition(pt.GetX() + sz.GetWidth(), pt.GetY() + sz.GetHeight());
    }

    public static GridPosition operator -(GridPosition pt, FieldLayoutInfo sz)
    {
        return new GridPosition(pt.GetX() - sz.GetWidth(), pt.GetY() - sz.GetHeight());
    }

    public static bool operator ==(GridPosition p1, GridPosition p2)
    {
        return p1.Equals(p2);
    }

    public static bool operator !=(GridPosition p1, GridPosition p2)
    {
        return !p1.Equals(p2);
    }

    public override bool Equals(object obj)
    {
        return obj is GridPosition && this.Equals((GridPosition)obj);
    }

    public override int GetHashCode()
    {
        // XOR makes swapped coordinates collide: (1, 2) and (2, 1) both hash to 3.
        return GetX().GetHashCode() ^ GetY().GetHashCode();
    }

    public override string ToString()
    {
        return string.Format(StringTable.GetString(1246008795), GetX(), GetY());
    }

    public bool Equals(GridPosition pt)
    {
        return GetX() == pt.GetX() && GetY() == pt.GetY();
    }
}
