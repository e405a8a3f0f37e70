/*
 * Builds a record of kind 4193 with a fixed 22-byte payload from a DrawOptions value, writing each
 * setting at a fixed byte offset. Any byte that no branch sets stays zero, including bytes 20 and
 * 21.
 */
using System;

internal sealed class RecordHeader4 : PayloadRecord
{
    internal RecordHeader4(DrawOptions dataVal)
    {
        base.SetKind(4193);
        base.SetSize(22);
        this.payload = new byte[22];
        // Byte 0 is 1 for PieOfPie and 2 for BarOfPie; any other type leaves it 0.
        switch (dataVal.adjc())
        {
            case BuildOptions.PieOfPie:
                this.payload[0] = 1;
                break;
            case BuildOptions.BarOfPie:
                this.payload[0] = 2;
                break;
        }
        if (dataVal.adka())
        {
            this.payload[1] = 1;
        }
        else
        {
            this.payload[1] = 0;
        }
        // Byte 2 holds the split kind code, and only the matching slot receives adjy: 2 bytes at
        // offset 4 for Position, 2 bytes at offset 6 for Percent, an 8-byte double at offset 12
        // for Value, and nothing for Custom.
        switch (dataVal.adjx())
        {
            case ion.Percent:
                {
                    this.payload[2] = 2;
                    // BitConverter writes in the machine's byte order, and the ushort cast keeps
                    // only the low 16 bits, so 70000 is stored as 4464.
                    byte[] array = BitConverter.GetBytes((ushort)dataVal.adjy());
                    Array.Copy(array, 0, this.payload, 6, 2);
                    break;
                }
            case ion.Position:
                {
                    this.payload[2] = 0;
                    byte[] array = BitConverter.GetBytes((ushort)dataVal.adjy());
                    Array.Copy(array, 0, this.payload, 4, 2);
                    break;
                }
            case ion.Value:
                {
                    this.payload[2] = 1;
                    byte[] array = BitConverter.GetBytes((double)dataVal.adjy());
                    Array.Copy(array, 0, this.payload, 12, 8);
                    break;
                }
            case ion.Custom:
                this.payload[2] = 3;
                break;
        }
        // adjw goes to bytes 8 and 9 and adjt to bytes 10 and 11, whatever the split kind.
        byte[] array2 = BitConverter.GetBytes((ushort)dataVal.adjw());
        Array.Copy(array2, 0, this.payload, 8, 2);
        array2 = BitConverter.GetBytes((ushort)dataVal.adjt());
        Array.Copy(array2, 0, this.payload, 10, 2);
    }
}
