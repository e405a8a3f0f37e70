/*
 * Holds a fixed header block. The constructor reads a 32-bit version and sixteen 16-bit fields
 * from an endian-aware reader. WriteBlock writes the same fields back in the same order. The
 * fields are internal, so after construction they can be changed directly without any checks.
 */
using System;

/// <summary>
/// Header table read from and written to a binary block.
/// </summary>
internal sealed class HeaderTable : DataBlockWriter
{
    internal uint version;
    internal short fontRevisionHigh;
    internal short fontRevisionLow;
    internal short checksumAdjustment;
    internal ushort flags;
    internal short unitsPerEm;
    internal short createdHigh;
    internal short createdLow;
    internal short modifiedHigh;
    internal short modifiedLow;
    internal short minX;
    internal short minY;
    internal short maxX;
    internal short maxY;
    internal short macStyle;
    internal short reservedValue;
    internal ushort reservedFlags;

    internal HeaderTable(EndianBinaryReader reader)
    {
        version = reader.ReadUInt32();
        // Only version 65536 (0x00010000) is accepted. Any other value throws before further
        // fields are read, so no object is built.
        if (version != 65536u)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923522167));
        }

        fontRevisionHigh = reader.ReadInt16();
        fontRevisionLow = reader.ReadInt16();
        checksumAdjustment = reader.ReadInt16();
        flags = reader.ReadUInt16();
        unitsPerEm = reader.ReadInt16();
        createdHigh = reader.ReadInt16();
        createdLow = reader.ReadInt16();
        modifiedHigh = reader.ReadInt16();
        modifiedLow = reader.ReadInt16();
        minX = reader.ReadInt16();
        minY = reader.ReadInt16();
        maxX = reader.ReadInt16();
        maxY = reader.ReadInt16();
        macStyle = reader.ReadInt16();
        reservedValue = reader.ReadInt16();
        reservedFlags = reader.ReadUInt16();
    }

    /// <summary>
    /// This order must match the constructor's read order exactly. The unsigned flags and
    /// reservedFlags also go through WriteInt16.
    /// </summary>
    internal override void WriteBlock(BinaryPayloadWriter3 writer)
    {
        writer.WriteUInt32(version);
        writer.WriteInt16(fontRevisionHigh);
        writer.WriteInt16(fontRevisionLow);
        writer.WriteInt16(checksumAdjustment);
        writer.WriteInt16(flags);
        writer.WriteInt16(unitsPerEm);
        writer.WriteInt16(createdHigh);
        writer.WriteInt16(createdLow);
        writer.WriteInt16(modifiedHigh);
        writer.WriteInt16(modifiedLow);
        writer.WriteInt16(minX);
        writer.WriteInt16(minY);
        writer.WriteInt16(maxX);
        writer.WriteInt16(maxY);
        writer.WriteInt16(macStyle);
        writer.WriteInt16(reservedValue);
        writer.WriteInt16(reservedFlags);
    }
}
