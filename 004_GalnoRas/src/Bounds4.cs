/*
 * Value type holding four long edge coordinates, filled edge by edge or copied from another
 * Bounds4. The fields are public and hidden from the debugger's variable view.
 */
using System.Diagnostics;

struct Bounds4
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long bottom;

    public Bounds4(long left, long top, long right, long bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public Bounds4(Bounds4 other)
    {
        left = other.left;
        top = other.top;
        right = other.right;
        bottom = other.bottom;
    }
}
