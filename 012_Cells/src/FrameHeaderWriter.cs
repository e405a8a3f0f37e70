/*
 * Builds a record of kind 1212 whose payload is an 8-byte range header followed by the formula's
 * token bytes; WriteHeader must run before the payload is used.
 */
using System;

internal sealed class FrameHeaderWriter : PayloadRecord
{
    internal FrameHeaderWriter()
    {
        SetKind(1212);
    }

    internal void WriteHeader(FormulaCell4 formula)
    {
        byte[] array = formula.GetTokens();
        SetSize((short)(array.Length + 8));
        payload = new byte[GetSize()];
        CellRange6 range = formula.bnmh();
        Array.Copy(BitConverter.GetBytes((ushort)range.bhlw), 0, payload, 0, 2);
        Array.Copy(BitConverter.GetBytes((ushort)range.bhlx), 0, payload, 2, 2);
        payload[4] = (byte)range.bhly;
        payload[5] = (byte)range.bhlz;
        // Byte 7 holds rows times columns, so 3 rows by 2 columns gives 6; byte 6 stays zero.
        payload[7] = (byte)((range.bhlx - range.bhlw + 1) * (range.bhlz - range.bhly + 1));
        Array.Copy(array, 0, payload, 8, array.Length);
    }
}
