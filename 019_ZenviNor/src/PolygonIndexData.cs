/*
 * DWF record that seeks to its body offset and reads a 16-bit outline key, a 16-bit index count,
 * then 16-bit indices.
 */
using System.Collections.Generic;

internal sealed class PolygonIndexData : DwfRecordBase
{
    private EquatableKey outline;
    private ushort indexCount;
    private List<ushort> indices = new List<ushort>();

    internal PolygonIndexData(long start, long length) : base(start, length)
    {
    }

    public int GetIndexCount()
    {
        return indexCount;
    }

    /// <summary>
    /// Builds a new array on every call.
    /// </summary>
    public ushort[] GetIndices()
    {
        return indices.ToArray();
    }

    public EquatableKey GetOutline()
    {
        return outline;
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(BodyOffset);
        outline = new IntegerKey(reader.ReadUInt16());
        indexCount = reader.ReadUInt16();
        // Reads indexCount - 1 values: a count of 5 reads 4, and a count of 0 reads none.
        for (int i = 0; i < indexCount - 1; i++)
        {
            indices.Add(reader.ReadUInt16());
        }
    }
}
