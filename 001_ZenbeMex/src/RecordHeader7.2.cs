/*
 * Reads and writes a four-byte record header: a 16-bit Index, then a word whose low 13 bits hold
 * Kind and whose bit 0x4000 holds IsFlagged.
 */
using System.IO;

internal sealed class RecordHeader7
{
    internal int Index;
    internal ModuleKind Kind;
    internal bool IsFlagged;
    internal RecordHeader7()
    {
    }
    internal RecordHeader7(BinaryReader reader)
    {
        Index = reader.ReadUInt16();
        int num = reader.ReadUInt16();
        Kind = (ModuleKind)(num & 0x1FFF);
        IsFlagged = (num & 0x4000) != 0;
    }
    internal void Write(BinaryWriter writer)
    {
        writer.Write((ushort)Index);
        int num = 0;
        num |= (int)Kind;
        // Write always sets 0x2000 and sets 0x8000 only when unflagged. For Kind 5, flagged gives
        // 0x6005 and unflagged gives 0xA005.
        num |= 8192;
        num |= (IsFlagged ? 16384 : 0);
        num |= ((!IsFlagged) ? 32768 : 0);
        writer.Write((ushort)num);
    }
}
