/*
 * Builds a record of kind 0x221 from a FormulaCell4. The payload is a 12-byte header followed by
 * the cell's token bytes, and the record size is set to that same total.
 */
using System;
using System.Text;

internal sealed class PayloadMessage : PayloadRecord
{
    internal PayloadMessage()
    {
        SetKind((short)0x221);
    }

    internal void Serialize(FormulaCell4 cell)
    {
        CellRange6 cp = cell.bnmh();

        byte[] _data = cell.GetTokens();

        SetSize((short)(12 + _data.Length));

        payload = new byte[12 + _data.Length];

        // Bytes 0–1 and 2–3 take the low 16 bits of bhlw and bhlx in BitConverter's machine byte
        // order. Bytes 4 and 5 take the low bytes of bhly and bhlz, byte 6 is 0x02, and bytes 7–11
        // stay zero from allocation.
        System.Array.Copy(System.BitConverter.GetBytes((ushort)cp.bhlw), payload, 2);
        System.Array.Copy(System.BitConverter.GetBytes((ushort)cp.bhlx), 0, payload, 2, 2);
        payload[4] = (byte)cp.bhly;
        payload[5] = (byte)cp.bhlz;
        payload[6] = 0x02;

        System.Array.Copy (_data, 0, payload, 12, _data.Length);
    }
}
