/*
 * Reads and writes a fixed 40-byte header record through BinaryReader and BinaryWriter, which use
 * little-endian order. Both methods walk the fields in the same order: two 16-bit values, a 32-bit
 * size, twenty single bytes and three 32-bit values. As a result, a written header reads back
 * field for field.
 */
using System.IO;
using ZenviNor;
using System.Runtime.CompilerServices;

sealed class HeaderSerializer6
{
    public static HeaderRecord3 ReadHeader(BinaryReader reader)
    {
        // If the stream ends before all 40 bytes are read, BinaryReader throws
        // EndOfStreamException and the partly filled header is lost.
        HeaderRecord3 header = new HeaderRecord3();
        header.SetMajor(reader.ReadInt16());
        header.SetMinor(reader.ReadInt16());
        header.SetSize(reader.ReadInt32());
        header.SetSlot01((byte)reader.ReadByte());
        header.SetSlot02((byte)reader.ReadByte());
        header.SetSlot03((byte)reader.ReadByte());
        header.SetSlot04((byte)reader.ReadByte());
        header.SetSlot05((byte)reader.ReadByte());
        header.SetSlot06((byte)reader.ReadByte());
        header.SetSlot07((byte)reader.ReadByte());
        header.SetSlot08((byte)reader.ReadByte());
        header.SetSlot09((byte)reader.ReadByte());
        header.SetSlot10((byte)reader.ReadByte());
        header.SetSlot11((byte)reader.ReadByte());
        header.SetSlot12((byte)reader.ReadByte());
        header.SetSlot13((byte)reader.ReadByte());
        header.SetSlot14((byte)reader.ReadByte());
        header.SetSlot15((byte)reader.ReadByte());
        header.SetSlot16((byte)reader.ReadByte());
        header.SetSlot17((byte)reader.ReadByte());
        header.SetSlot18((byte)reader.ReadByte());
        header.SetSlot19((byte)reader.ReadByte());
        header.SetSlot20((byte)reader.ReadByte());
        // The single bytes fill offsets 8 to 27, so Offset, Limit and Total sit at bytes 28, 32
        // and 36.
        header.SetOffset(reader.ReadInt32());
        header.SetLimit(reader.ReadInt32());
        header.SetTotal(reader.ReadInt32());
        return header;
    }
    /// <summary>
    /// Any change to the field order here must be mirrored in ReadHeader.
    /// </summary>
    public static void WriteHeader(BinaryWriter writer, HeaderRecord3 header)
    {
        // Each cast picks the BinaryWriter.Write overload and so fixes the field's width on disk;
        // dropping one could change the byte count and shift every later field.
        writer.Write((short)header.Major());
        writer.Write((short)header.Minor());
        writer.Write((int)header.Size());
        writer.Write((byte)header.Slot01());
        writer.Write((byte)header.Slot02());
        writer.Write((byte)header.Slot03());
        writer.Write((byte)header.Slot04());
        writer.Write((byte)header.Slot05());
        writer.Write((byte)header.Slot06());
        writer.Write((byte)header.Slot07());
        writer.Write((byte)header.Slot08());
        writer.Write((byte)header.Slot09());
        writer.Write((byte)header.Slot10());
        writer.Write((byte)header.Slot11());
        writer.Write((byte)header.Slot12());
        writer.Write((byte)header.Slot13());
        writer.Write((byte)header.Slot14());
        writer.Write((byte)header.Slot15());
        writer.Write((byte)header.Slot16());
        writer.Write((byte)header.Slot17());
        writer.Write((byte)header.Slot18());
        writer.Write((byte)header.Slot19());
        writer.Write((byte)header.Slot20());
        writer.Write((int)header.Offset());
        writer.Write((int)header.Limit());
        writer.Write((int)header.Total());
    }

}
