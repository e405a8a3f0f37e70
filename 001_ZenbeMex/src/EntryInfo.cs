/*
 * Holds an index, a label and a length fixed at construction; the three getters return them
 * unchanged and nothing can alter them afterwards.
 */
using System;

internal sealed class EntryInfo
{
    private readonly Int32 index;
    private readonly String label;
    private readonly Int32 length;

    internal EntryInfo(Int32 index, String label, Int32 length)
    {
        this.index = index;
        this.label = label;
        this.length = length;
    }

    internal Int32 GetIndex()
    {
        return index;
    }

    internal String GetLabel()
    {
        return label;
    }

    internal Int32 GetLength()
    {
        return length;
    }
}
