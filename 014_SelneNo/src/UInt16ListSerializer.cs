/*
 * Fills an int list from a UInt16 count followed by that many UInt16 values, or stores a list's
 * values in the context buffer's int arrays under a tag.
 */
using System.Collections.Generic;

internal sealed class UInt16ListSerializer : CmxRecordReader2, IRecordWriter<List<int>>
{
    public void Write(NestedStreamContext context, List<int> values)
    {
        ReadValues(context, values);
    }

    public void WriteWithHeader(NestedStreamContext context, List<int> values, byte kind, int version)
    {
        // Only kind 1 reads anything, and version is not used.
        if (kind == 1)
        {
            ReadValues(context, values);
        }
    }

    public void WriteWithTag(NestedStreamContext context, List<int> values, ushort tag)
    {
        OneBasedArray<int[]> arrays = context.GetBuffer().GetIntArrays();
        arrays[tag] = values.ToArray();
    }

    private void ReadValues(NestedStreamContext context, List<int> values)
    {
        ushort count = context.GetActiveWriter().ReadUInt16();
        ClampCount(context, ref count, 2);
        for (ushort i = 0; i < count; i++)
        {
            values.Add(context.GetActiveWriter().ReadUInt16());
        }
    }
}
