/*
 * Reads start and end offsets, throwing when the end comes before the start. Slice copies bytes
 * from start up to end - 1 into a new array, so offsets 4 and 10 give six bytes.
 */
using System;

internal sealed class FilterDescriptor
{
    private readonly int offset;
    private readonly int length;

    internal FilterDescriptor(RecordReader5 d)
    {
        offset = d.ReadPositiveInt();
        int num = d.ReadPositiveInt();
        length = num - offset;
        if (length < 0)
            throw new InvalidOperationException(StringTable2.Lookup(-2076929189));
    }

    internal byte[] Slice(byte[] d)
    {
        byte[] destinationArray = new byte[length];
        Array.Copy(d, offset, destinationArray, 0, length);
        return destinationArray;
    }
}
