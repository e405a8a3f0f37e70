/*
 * Wraps a single integer index in a read-only value type.
 */
using System.Diagnostics;

internal struct IndexHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int Value;

    public IndexHolder(int value)
    {
        Value = value;
    }
}
