/*
 * Event data carrying a count and whether it exceeds zero, both fixed at construction.
 */
using System;

internal sealed class ValueEventArgs : EventArgs
{
    public readonly int Count;
    public readonly bool HasPositiveCount;
    public ValueEventArgs(int count)
    {
        Count = count;
        HasPositiveCount = (count > 0);
    }
}
