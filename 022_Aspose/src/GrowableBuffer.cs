/*
 * Keeps parallel arrays of int keys and object items together with a shared count. The default
 * constructor sizes both arrays at 16.
 */
using System;

[System.Diagnostics.DebuggerStepThrough]
internal sealed class GrowableBuffer
{
    private int[] keys;
    private object[] items;
    private int count;

    public GrowableBuffer()
    {
        keys = new int[16];
        items = new object[16];
    }

    public GrowableBuffer(int capacity)
    {
        // A negative capacity throws. Zero is accepted and gives empty arrays.
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.szd(1625561432));
        }

        keys = new int[capacity];
        items = new object[capacity];
    }
}
