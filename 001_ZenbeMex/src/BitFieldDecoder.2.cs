/*
 * Splits an integer register value into bit fields: the raw value goes to abrw, and each field,
 * masked to one or two bits, goes into abrx under a key from ErrorMessages.d. Bit 3 and bits above
 * 12 are not read.
 */
using System;

internal sealed class BitFieldDecoder : RegisterBank
{
    public BitFieldDecoder()
    {
    }

    public override void ApplyRegisterValue(int value)
    {
        abrw = value;
        abrx[ErrorMessages.d(-1278120982)] = value & 1;
        abrx[ErrorMessages.d(-1278121000)] = value >> 1 & 1;
        // Two-bit field at bits 2–3; for 0x1234, shifting gives 0x48D, and masking with 3 leaves
        // 1.
        abrx[ErrorMessages.d(-1278121013)] = value >> 2 & 3;
        abrx[ErrorMessages.d(-1278121030)] = value >> 4 & 3;
        abrx[ErrorMessages.d(-1278121043)] = value >> 6 & 1;
        abrx[ErrorMessages.d(-1278121085)] = value >> 7 & 1;
        abrx[ErrorMessages.d(-1278121096)] = value >> 8 & 1;
        abrx[ErrorMessages.d(-1278121105)] = value >> 9 & 1;
        abrx[ErrorMessages.d(-1278121146)] = value >> 10 & 3;
        abrx[ErrorMessages.d(-1278121160)] = value >> 12 & 1;
        // The field map is printed only when DebugSettings.stp is set.
        if (DebugSettings.stp)
        {
            Console.WriteLine(abrx);
        }
    }
}
