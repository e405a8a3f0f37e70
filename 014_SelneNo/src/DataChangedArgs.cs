/*
 * Event data carrying a count and whether that count is positive.
 */
using System;

internal sealed class DataChangedArgs : EventArgs
{
    public readonly int Count;

    public readonly bool HasItems;

    public DataChangedArgs(int count)
    {
        this.Count = count;
        // Zero and negative counts both give false.
        this.HasItems = count > 0;
    }
}
