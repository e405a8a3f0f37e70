/*
 * Holds one mail-merge source record and converts it to and from a fixed 8-byte binary layout. The
 * layout is one byte of type, one byte of flags, then three 16-bit values. The BinaryReader
 * constructor and Write handle the fields in the same order.
 */
using System.IO;
using ZenbeMex.Settings;

internal sealed class MailMergeSourceRecord
{
    internal MailMergeDataType DataType;

    internal bool Flag1;

    internal bool Flag2;

    internal bool Flag3;

    internal bool Flag4;

    internal Obb FirstKind;

    internal Obb SecondKind;

    internal int Value;

    internal MailMergeSourceRecord()
    {
    }

    internal MailMergeSourceRecord(BinaryReader binaryReader)
    {
        DataType = (MailMergeDataType)binaryReader.ReadByte();
        // Only the low four bits map to fields and any higher bits are dropped. For example, 0x0A
        // sets Flag2 and Flag4.
        int flags = binaryReader.ReadByte();
        Flag1 = (flags & 1) != 0;
        Flag2 = (flags & 2) != 0;
        Flag3 = (flags & 4) != 0;
        Flag4 = (flags & 8) != 0;
        FirstKind = (Obb)binaryReader.ReadInt16();
        SecondKind = (Obb)binaryReader.ReadInt16();
        Value = binaryReader.ReadInt16();
    }

    internal void Write(BinaryWriter binaryWriter)
    {
        binaryWriter.Write((byte)DataType);
        int flags = 0;
        flags |= (Flag1 ? 1 : 0);
        flags |= (Flag2 ? 2 : 0);
        flags |= (Flag3 ? 4 : 0);
        flags |= (Flag4 ? 8 : 0);
        binaryWriter.Write((byte)flags);
        binaryWriter.Write((short)(int)FirstKind);
        binaryWriter.Write((short)(int)SecondKind);
        binaryWriter.Write((short)Value);
    }
}
