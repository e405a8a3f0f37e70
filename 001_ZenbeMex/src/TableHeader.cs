/*
 * Reads and writes a versioned header of 16-bit values. The constructor reads a 32-bit signature
 * and a count, and stops there when the signature is 0x00005000. For 0x00010000 it reads thirteen
 * more values, and for any other signature it throws. WriteFields writes the same fields in the
 * same order, using the signature to decide how far to go.
 */
using System;

/// <summary>
/// Represents a versioned table record that consists of 16-bit values.
/// </summary>
internal sealed class TableHeader : BinaryElementBase
{
    internal TableHeader(BinaryInput reader)
    {
        Signature = reader.ReadUInt32();

        Count = reader.ReadUInt16();
        // The short form is 6 bytes, 4 for the signature and 2 for the count; Value1 to Value13
        // stay 0.
        if (Signature == 0x00005000)
            return;

        // Any other signature is refused after the count has been read, and before any further
        // bytes are consumed.
        if (Signature != 0x00010000)
            throw new NotSupportedException(StringTable.GetString(1247144097));

        // The long form adds 13 values of 2 bytes each, 32 bytes in all.
        Value1 = reader.ReadUInt16();
        Value2 = reader.ReadUInt16();
        Value3 = reader.ReadUInt16();
        Value4 = reader.ReadUInt16();
        Value5 = reader.ReadUInt16();
        Value6 = reader.ReadUInt16();
        Value7 = reader.ReadUInt16();
        Value8 = reader.ReadUInt16();
        Value9 = reader.ReadUInt16();
        Value10 = reader.ReadUInt16();
        Value11 = reader.ReadUInt16();
        Value12 = reader.ReadUInt16();
        Value13 = reader.ReadUInt16();
    }

    internal override void WriteFields(ByteWriter writer)
    {
        writer.WriteUInt32(Signature);
        writer.WriteUInt16(Count);

        // Mirrors the constructor's branch on the current field value: any signature other than
        // 0x00005000, including one set after reading, writes all thirteen values.
        if (Signature == 0x00005000)
            return;

        writer.WriteUInt16(Value1);
        writer.WriteUInt16(Value2);
        writer.WriteUInt16(Value3);
        writer.WriteUInt16(Value4);
        writer.WriteUInt16(Value5);
        writer.WriteUInt16(Value6);
        writer.WriteUInt16(Value7);
        writer.WriteUInt16(Value8);
        writer.WriteUInt16(Value9);
        writer.WriteUInt16(Value10);
        writer.WriteUInt16(Value11);
        writer.WriteUInt16(Value12);
        writer.WriteUInt16(Value13);
    }

    #region Version 0x00005000

    // Present in version 0x00005000 and in version 0x00010000.
    internal uint Signature;

    // Present in version 0x00005000 and in version 0x00010000.
    internal ushort Count;

    #endregion
    #region Version 0x00010000

    internal ushort Value1;

    internal ushort Value2;

    internal ushort Value3;

    internal ushort Value4;

    internal ushort Value5;

    internal ushort Value6;

    internal ushort Value7;

    internal ushort Value8;

    internal ushort Value9;

    internal ushort Value10;

    internal ushort Value11;

    internal ushort Value12;

    internal ushort Value13;

    #endregion
}
