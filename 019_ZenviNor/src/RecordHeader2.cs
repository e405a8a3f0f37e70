/*
 * Reads five consecutive 32-bit integers from a binary stream: the min and max coordinates, then a
 * flags word.
 */
using System.IO;

internal struct RecordHeader2
{
    public int MinX;
    public int MinY;
    public int MaxX;
    public int MaxY;
    public int Flags;

    public RecordHeader2 Read(BinaryReader reader)
    {
        MinX = reader.ReadInt32();
        MinY = reader.ReadInt32();
        MaxX = reader.ReadInt32();
        MaxY = reader.ReadInt32();
        Flags = reader.ReadInt32();
        // Because this is a struct, the filled value is returned as a copy.
        return this;
    }
}
