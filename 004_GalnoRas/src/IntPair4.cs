/*
 * Stores two ints with plain getters and setters.
 */
using System.Diagnostics;

internal struct IntPair4
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int second;

    /// <summary>
    /// The parameters come in reverse of the field order, with second before first.
    /// </summary>
    public IntPair4(int second, int first)
    {
        // Zeroing the whole struct first allows the setters to be called before both fields are
        // assigned.
        this = default(IntPair4);
        this.SetSecond(second);
        this.SetFirst(first);
    }

    public int GetFirst()
    {
        return this.first;
    }

    public void SetFirst(int value)
    {
        this.first = value;
    }

    public int GetSecond()
    {
        return this.second;
    }

    public void SetSecond(int value)
    {
        this.second = value;
    }
}
