/*
 * Reads and writes a binary header made of a 32-bit FormatId and 16-bit Flags, followed by
 * thirteen 16-bit coefficients for one of the two accepted ids. The constructor reads big-endian
 * values through BigEndianReader3. WriteContent writes the same fields in the same order, so a
 * header that was read can be written back.
 */
using System;

internal sealed class FormatHeader : BinarySerializable
{
    internal uint FormatId;
    internal ushort Flags;
    internal ushort Coefficient1;
    internal ushort Coefficient2;
    internal ushort Coefficient3;
    internal ushort Coefficient4;
    internal ushort Coefficient5;
    internal ushort Coefficient6;
    internal ushort Coefficient7;
    internal ushort Coefficient8;
    internal ushort Coefficient9;
    internal ushort Coefficient10;
    internal ushort Coefficient11;
    internal ushort Coefficient12;
    internal ushort Coefficient13;

    internal FormatHeader(BigEndianReader3 stream)
    {
        this.FormatId = stream.ReadBigUInt32();
        this.Flags = stream.ReadBigUInt16();
        // Id 0x5000 ends the header after these six bytes and leaves every coefficient at 0. Id
        // 0x10000 reads 26 more bytes. Any other id throws NotSupportedException.
        if (this.FormatId == 0x5000u)
        {
            return;
        }

        if (this.FormatId != 0x10000u)
        {
            throw new NotSupportedException(StringTable.GetString(1523532041));
        }

        this.Coefficient1 = stream.ReadBigUInt16();
        this.Coefficient2 = stream.ReadBigUInt16();
        this.Coefficient3 = stream.ReadBigUInt16();
        this.Coefficient4 = stream.ReadBigUInt16();
        this.Coefficient5 = stream.ReadBigUInt16();
        this.Coefficient6 = stream.ReadBigUInt16();
        this.Coefficient7 = stream.ReadBigUInt16();
        this.Coefficient8 = stream.ReadBigUInt16();
        this.Coefficient9 = stream.ReadBigUInt16();
        this.Coefficient10 = stream.ReadBigUInt16();
        this.Coefficient11 = stream.ReadBigUInt16();
        this.Coefficient12 = stream.ReadBigUInt16();
        this.Coefficient13 = stream.ReadBigUInt16();
    }

    internal override void WriteContent(BinaryStreamWriter stream)
    {
        stream.WriteUInt32(this.FormatId);
        stream.WriteInt16(this.Flags);
        // Mirrors the read. The coefficients are written for every id except 0x5000, which in a
        // header built by the constructor leaves only 0x10000.
        if (this.FormatId == 0x5000u)
        {
            return;
        }

        stream.WriteInt16(this.Coefficient1);
        stream.WriteInt16(this.Coefficient2);
        stream.WriteInt16(this.Coefficient3);
        stream.WriteInt16(this.Coefficient4);
        stream.WriteInt16(this.Coefficient5);
        stream.WriteInt16(this.Coefficient6);
        stream.WriteInt16(this.Coefficient7);
        stream.WriteInt16(this.Coefficient8);
        stream.WriteInt16(this.Coefficient9);
        stream.WriteInt16(this.Coefficient10);
        stream.WriteInt16(this.Coefficient11);
        stream.WriteInt16(this.Coefficient12);
        stream.WriteInt16(this.Coefficient13);
    }
}
