/*
 * Reads and writes a fixed header record: a 32-bit magic and 16-bit flags, followed by thirteen
 * 16-bit parameters unless the magic is 0x5000. The constructor accepts only the magics 0x5000 and
 * 0x10000. WriteContent writes the fields back in the same order they were read.
 */
using System;

internal sealed class RecordReaderFormat : ContentWriter
{
    internal uint Magic;
    internal ushort Flags;

    internal ushort Param1;
    internal ushort Param2;
    internal ushort Param3;
    internal ushort Param4;
    internal ushort Param5;
    internal ushort Param6;
    internal ushort Param7;
    internal ushort Param8;
    internal ushort Param9;
    internal ushort Param10;
    internal ushort Param11;
    internal ushort Param12;
    internal ushort Param13;

    internal RecordReaderFormat(BigEndianReader4 reader)
    {
        Magic = reader.ReadUInt32();
        Flags = reader.ReadUInt16();

        // With magic 0x5000 the record ends after six bytes and the parameters stay zero. With
        // 0x10000 it carries 26 more bytes. Any other magic throws before anything further is
        // read.
        if (Magic != 0x5000u)
        {
            if (Magic != 0x10000u)
                throw new NotSupportedException(StringDecoder.DecodeString(313136487));

            Param1 = reader.ReadUInt16();
            Param2 = reader.ReadUInt16();
            Param3 = reader.ReadUInt16();
            Param4 = reader.ReadUInt16();
            Param5 = reader.ReadUInt16();
            Param6 = reader.ReadUInt16();
            Param7 = reader.ReadUInt16();
            Param8 = reader.ReadUInt16();
            Param9 = reader.ReadUInt16();
            Param10 = reader.ReadUInt16();
            Param11 = reader.ReadUInt16();
            Param12 = reader.ReadUInt16();
            Param13 = reader.ReadUInt16();
        }
    }

    /// <exclude/>
    internal override void WriteContent(EndianBinaryWriter writer)
    {
        writer.WriteUInt32(Magic);
        writer.WriteInt16(Flags);

        // Any magic other than 0x5000 writes all thirteen parameters, so changing Magic after
        // construction changes the written length.
        if (Magic == 0x5000u)
            return;

        writer.WriteInt16(Param1);
        writer.WriteInt16(Param2);
        writer.WriteInt16(Param3);
        writer.WriteInt16(Param4);
        writer.WriteInt16(Param5);
        writer.WriteInt16(Param6);
        writer.WriteInt16(Param7);
        writer.WriteInt16(Param8);
        writer.WriteInt16(Param9);
        writer.WriteInt16(Param10);
        writer.WriteInt16(Param11);
        writer.WriteInt16(Param12);
        writer.WriteInt16(Param13);
    }
}
