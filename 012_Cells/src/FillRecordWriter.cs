/*
 * Builds the 29-byte body of record type 151 from a border set. It holds two doubles at offsets 0
 * and 8, two 4-byte values at 16 and 20 in BitConverter's machine byte order, one byte at 24 and a
 * flag byte at 28.
 */
using System;

internal sealed class FillRecordWriter : RecordBase3
{
    internal FillRecordWriter()
    {
        typeCode = 151;
    }

    internal void WriteRecord(BorderSet borders, bool enabled, bool extended)
    {
        bodyBytes = new byte[29];
        Array.Copy(BitConverter.GetBytes((double)borders.aksl()), 0, bodyBytes, 0, 8);
        Array.Copy(BitConverter.GetBytes((double)borders.aksk()), 0, bodyBytes, 8, 8);
        Array.Copy(BitConverter.GetBytes(borders.aksi()), 0, bodyBytes, 16, 4);
        Array.Copy(BitConverter.GetBytes(borders.aksj()), 0, bodyBytes, 20, 4);
        bodyBytes[24] = borders.aksh();
        if (enabled)
        {
            // Bit 1 is only set together with bit 0, so enabled plus extended gives 3 and extended
            // alone gives 0.
            bodyBytes[28] |= 1;
            if (extended)
            {
                bodyBytes[28] |= 2;
            }
        }
    }
}
