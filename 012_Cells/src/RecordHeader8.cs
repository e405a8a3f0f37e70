/*
 * Builds a type-141 record body: a 10-byte buffer whose first byte holds flag bit 1 and whose
 * bytes 2 to 5 hold four bytes of orx().
 */
using System;

internal sealed class RecordHeader8 : RecordBase3
{
    internal RecordHeader8()
    {
        base.typeCode = 141;
    }

    internal void WriteHeader(Worksheet3 sheet)
    {
        base.bodyBytes = new byte[10];
        byte b = 0;
        if (sheet.opz())
        {
            b |= 1;
        }
        base.bodyBytes[0] = b;
        Array.Copy(BitConverter.GetBytes(sheet.orx()), 0, base.bodyBytes, 2, 4);
    }
}
