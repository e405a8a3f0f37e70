/*
 * Reads a 16-byte header as an int, a uint and a double, in that order, and returns the filled
 * copy.
 */
using System;
using System.IO;

internal struct RecordHeader6
{
    public int Kind;
    public uint Flags;
    public double Scale;

    public RecordHeader6 ReadFrom(BinaryReader reader)
    {
        Kind = reader.ReadInt32();
        Flags = reader.ReadUInt32();
        Scale = reader.ReadDouble();

        return this;
    }
}
