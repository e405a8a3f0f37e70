/*
 * Serializes a GeometryRecord3 in a fixed order. First the node header, then the coordinates, then
 * one byte combining Flags2 and Flags1 by OR, then the first two indices as uint32, then Flags3,
 * then the raw bytes. It returns false for a null stream, a different element type, or any failed
 * write. It throws when the coordinate count differs from the schema version or fewer than two
 * indices exist.
 */
using System;
using System.IO;

internal sealed class GeometryRecordWriter : BinaryWriterBase2
{
    public override bool Read(Stream a, StyledElement b)
    {
        if (a is null)
        {
            return false;
        }

        if (b is not GeometryRecord3 record)
        {
            return false;
        }

        if (!WriteNode(a, b))
        {
            return false;
        }

        if (record.GetSchemaVersion() != record.GetCoordinates().Length)
        {
            throw new Exception(ResourceStrings2.GetString(-923392665));
        }

        if (!WriteFloatArray(a, record.GetCoordinates()))
        {
            return false;
        }

        if (!WriteByte(a, (byte)(record.GetFlags2() | record.GetFlags1())))
        {
            return false;
        }

        if (record.GetIndices().Length < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923392703));
        }

        if (!WriteUInt32(a, (uint)record.GetIndices()[0]))
        {
            return false;
        }

        if (!WriteUInt32(a, (uint)record.GetIndices()[1]))
        {
            return false;
        }

        if (!WriteByte(a, record.GetFlags3()))
        {
            return false;
        }

        if (!WriteBytes(a, record.GetBytes()))
        {
            return false;
        }

        return true;
    }
}
