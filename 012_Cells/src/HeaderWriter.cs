using System;

/// <summary>
/// Builds the 29-byte body of a record with type code 158 from an ExtendedRecord2.
/// </summary>
sealed internal class HeaderWriter : RecordBase3
{
    internal HeaderWriter()
    {
        typeCode = 158;
    }
    internal void WriteHeader(ExtendedRecord2 record)
    {
        this.bodyBytes = new byte[29];
        // Seven values take four bytes each, in BitConverter's byte order, at offsets 0 to 24;
        // byte 28 holds the flags.
        Array.Copy(BitConverter.GetBytes(record.cbwz), 0, this.bodyBytes, 0, 4);
        Array.Copy(BitConverter.GetBytes(record.cbwy), 0, this.bodyBytes, 4, 4);
        Array.Copy(BitConverter.GetBytes(record.cbwx), 0, this.bodyBytes, 8, 4);
        Array.Copy(BitConverter.GetBytes(record.cbww), 0, this.bodyBytes, 12, 4);
        Array.Copy(BitConverter.GetBytes(record.cbxb), 0, this.bodyBytes, 16, 4);
        Array.Copy(BitConverter.GetBytes(record.cbwv), 0, this.bodyBytes, 20, 4);
        Array.Copy(BitConverter.GetBytes(record.cbwu), 0, this.bodyBytes, 24, 4);
        // Bit 6 (64) is always set; Png sets bit 0, and cbxc, cbxd, cbxe and cbxa set bits 2 to 5,
        // so Png with only cbxa gives 64 | 1 | 32 = 97. Bit 1 is never set.
        int num = 64;
        if (record.cbwt == FillStyle2.Png)
        {
            num |= 1;
        }
        if (record.cbxc)
        {
            num |= 4;
        }
        if (record.cbxd)
        {
            num |= 8;
        }
        if (record.cbxe)
        {
            num |= 16;
        }
        if (record.cbxa)
        {
            num |= 32;
        }
        this.bodyBytes[28] = (byte)num;
    }
}
