/*
 * Fills a 15-byte record body with type code 1165 from a CellValue4. ktw() goes at offset 4, and
 * bytes 6 and 7 become 0xFF when ktw() is 65534. The ktq count goes at 8 when ktq exists, kts()
 * goes at 12, and ktz() sets bit 0 of byte 14. Bytes 0 to 3 stay zero.
 */
using System;
using System.Text;

internal sealed class PacketHeader7 : RecordBase3
{
    internal PacketHeader7(CellValue4 value)
    {
        this.typeCode = 1165;
        this.bodyBytes = new byte[15];
        Array.Copy((Array) BitConverter.GetBytes(value.ktw()), 0, (Array) this.bodyBytes, 4, 2);
        if (value.ktw() == 65534)
        {
            this.bodyBytes[6] = byte.MaxValue;
            this.bodyBytes[7] = byte.MaxValue;
        }
        if (value.ktq != null)
            Array.Copy((Array) BitConverter.GetBytes(value.ktq.Count), 0, (Array) this.bodyBytes, 8, 4);
        Array.Copy((Array) BitConverter.GetBytes(value.kts()), 0, (Array) this.bodyBytes, 12, 2);
        byte flags = 0;
        if (value.ktz())
            flags |= (byte) 1;
        this.bodyBytes[14] = flags;
    }
}
