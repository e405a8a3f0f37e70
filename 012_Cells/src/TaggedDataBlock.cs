using System;

internal sealed class TaggedDataBlock : RecordBase3
{
    internal TaggedDataBlock(Cell cell)
    {
        this.cagp = 352;
        int length = cell.ValueData.Length;
        // One extra leading byte: a 5-byte value gives a 6-byte array.
        this.cago = new byte[length + 1];
        // The leading byte stays 0 unless the plain-text flag is set.
        if (cell.GetPlainTextFlag())
            this.cago[0] = (byte) 2;
        Array.Copy((Array) cell.ValueData, 0, (Array) this.cago, 1, length);
    }
}
