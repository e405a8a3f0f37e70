/*
 * Reads one fixed-layout record from a binary stream: a 32-bit type, 32-bit flags, four 32-bit
 * indices, then four doubles for the left, top, right and bottom bounds.
 */
using System;
using System.IO;

/// <summary>
/// Represents a record with flags, indices and bounds.
/// </summary>
internal struct BoundedRecord
{
    public Int32 RecordType;
    public UInt32 Flags;
    public UInt32[] Indices;
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;
    
    /// <summary>
    /// Reads exactly 56 bytes (4 + 4 + 16 + 32) in field order and fills this struct; the value
    /// returned is a copy of it.
    /// </summary>
    public BoundedRecord ReadFrom(BinaryReader reader)
    {
        RecordType = reader.ReadInt32();
        Flags = reader.ReadUInt32();
        Indices = new UInt32[4];

        for (int i = 0; i < 4; i++)
        {
            Indices[i] = reader.ReadUInt32();
        }
        this.Left = reader.ReadDouble();
        this.Top = reader.ReadDouble();
        this.Right = reader.ReadDouble();
        this.Bottom = reader.ReadDouble();
        return this;
    }
}
