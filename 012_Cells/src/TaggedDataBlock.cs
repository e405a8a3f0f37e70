/*
 * Builds a record with type code 352 whose body is one flag byte followed by the cell's value
 * bytes.
 */
using System;

internal sealed class TaggedDataBlock : RecordBase3
{
    internal TaggedDataBlock(Cell cell)
    {
        this.typeCode = 352;
        int length = cell.ValueData.Length;
        this.bodyBytes = new byte[length + 1];
        // The new array starts zeroed, so the flag byte is 0 unless plain-text is set. For
        // example, 5 value bytes give a 6-byte body.
        if (cell.GetPlainTextFlag())
            this.bodyBytes[0] = (byte) 2;
        Array.Copy((Array) cell.ValueData, 0, (Array) this.bodyBytes, 1, length);
    }
}
