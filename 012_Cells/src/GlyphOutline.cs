/*
 * A mutable value type holding four integer edges (left, top, right and bottom) that are reachable
 * only through Get and Set pairs and hidden from the debugger view. No setter checks the values,
 * for example that left is not greater than right. Because it is a struct, a setter called on a
 * copy leaves the original unchanged.
 */
using System.Diagnostics;

internal struct GlyphOutline
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int left;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int top;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int right;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int bottom;

    internal int GetLeft()
    {
        return this.left;
    }

    internal void SetLeft(int value)
    {
        this.left = value;
    }

    internal int GetTop()
    {
        return this.top;
    }

    internal void SetTop(int value)
    {
        this.top = value;
    }

    internal int GetRight()
    {
        return this.right;
    }

    internal void SetRight(int value)
    {
        this.right = value;
    }

    internal int GetBottom()
    {
        return this.bottom;
    }

    internal void SetBottom(int value)
    {
        this.bottom = value;
    }
}
