/*
 * Resamples an int array into a 256-entry byte table, which each GetBytes call rebuilds into the
 * public LookupTable field.
 */
using System;

internal sealed class ByteLookupTable2 : IDataBlock
{
    int sourceLength;
    public byte[] LookupTable;
    public int[] sourceValues;
    public ByteLookupTable2(int[] values)
    {
        this.sourceValues = values;
        this.sourceLength = values.Length;
    }
    public byte[] GetBytes()
    {
        this.BuildLookupTable();
        return this.LookupTable;
    }
    void BuildLookupTable()
    {
        LookupTable = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // With 4 source values, i = 64 gives floor(256 / 255) = 1, and i = 255 gives 4, which
            // the next check clamps to 3.
            int num = (int)Math.Floor(i * sourceLength / 255f);
            if (num == sourceLength)
            {
                num = sourceLength - 1;
            }

            // The cast keeps only the low 8 bits, so 300 is stored as 44.
            this.LookupTable[i] = (byte)this.sourceValues[num];
        }
    }
}
