/*
 * Holds one fixed eight-byte binary record: a type byte, a byte of four flags and three 16-bit
 * values. The reading constructor and Write use the same field order, so a written record reads
 * back intact.
 */
using System.IO;
using ZenbeMex.Settings;

internal sealed class MailMergeRecord
{
    internal MailMergeDataType DataType;
    internal bool FlagOne;
    internal bool FlagTwo;
    internal bool FlagThree;
    internal bool FlagFour;
    internal StyleIdentifier2 FirstStyle;
    internal StyleIdentifier2 SecondStyle;
    internal int Number;

    internal MailMergeRecord()
    {
    }

    internal MailMergeRecord(BinaryReader reader)
    {
        DataType = (MailMergeDataType)reader.ReadByte();
        // Only bits 0 to 3 are read; higher bits are dropped, and Write always emits them as zero.
        int flags = reader.ReadByte();
        FlagOne = (flags & 1) != 0;
        FlagTwo = (flags & 2) != 0;
        FlagThree = (flags & 4) != 0;
        FlagFour = (flags & 8) != 0;
        FirstStyle = (StyleIdentifier2)reader.ReadInt16();
        SecondStyle = (StyleIdentifier2)reader.ReadInt16();
        Number = reader.ReadInt16();
    }

    internal void Write(BinaryWriter writer)
    {
        writer.Write((byte)DataType);
        int flags = 0;
        flags |= FlagOne ? 1 : 0;
        flags |= FlagTwo ? 2 : 0;
        flags |= FlagThree ? 4 : 0;
        flags |= FlagFour ? 8 : 0;
        writer.Write((byte)flags);
        writer.Write((short)FirstStyle);
        writer.Write((short)SecondStyle);
        // Number is narrowed to 16 bits, so only -32768 to 32767 survive a round trip; 70000 is
        // written as 4464.
        writer.Write((short)Number);
    }
}
