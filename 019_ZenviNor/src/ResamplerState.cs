/*
 * Holds five 16-entry tables and fills four of them from the primary table and a row of shared
 * codec tables. The constructor leaves the primary table zeroed, so its first two entries must be
 * set to nonzero values before BuildTables divides by them.
 */
using System;

internal sealed class ResamplerState
{
    private short[] primaryTable;

    private short[] secondaryTable;

    private int[] indexTable;

    private int[] offsetTable;

    private short[] maskTable;

    public ResamplerState()
    {
        this.primaryTable = new short[16];
        this.secondaryTable = new short[16];
        this.indexTable = new int[16];
        this.offsetTable = new int[16];
        this.maskTable = new short[16];
    }

    public short[] GetPrimaryTable()
    {
        return this.primaryTable;
    }

    public void SetPrimaryTable(short[] value)
    {
        this.primaryTable = value;
    }

    public short[] GetSecondaryTable()
    {
        return this.secondaryTable;
    }

    public void SetSecondaryTable(short[] value)
    {
        this.secondaryTable = value;
    }

    public int[] GetIndexTable()
    {
        return this.indexTable;
    }

    public void SetIndexTable(int[] value)
    {
        this.indexTable = value;
    }

    public int[] GetOffsetTable()
    {
        return this.offsetTable;
    }

    public void SetOffsetTable(int[] value)
    {
        this.offsetTable = value;
    }

    public short[] GetMaskTable()
    {
        return this.maskTable;
    }

    public void SetMaskTable(short[] value)
    {
        this.maskTable = value;
    }

    /// <summary>
    /// Derives entries 0 and 1 from row i, using column 0 for entry 0 and column 1 for entry 1,
    /// then copies entry 1 into entries 2 to 15.
    /// </summary>
    public int BuildTables(int i)
    {
        for (int b = 0; b < 2; b++)
        {
            int column = Convert.ToInt32(b > 0);
            int value = CodecTables.Table61[i][column];
            // For example, primary 256 gives secondary 512. A Table61 value of 10 then gives index
            // 5120 and offset (131071 - 5120) / 512 = 245.
            GetSecondaryTable()[b] = (short)(131072 / GetPrimaryTable()[b]);
            GetIndexTable()[b] = EndianBitConverter.ToQ9(value);
            GetOffsetTable()[b] = (131071 - GetIndexTable()[b]) / GetSecondaryTable()[b];
        }

        for (int b = 2; b < 16; b++)
        {
            GetPrimaryTable()[b] = GetPrimaryTable()[1];
            GetSecondaryTable()[b] = GetSecondaryTable()[1];
            GetIndexTable()[b] = GetIndexTable()[1];
            GetOffsetTable()[b] = GetOffsetTable()[1];
        }

        int num = 0;
        for (int b = 0; b < 16; b++)
        {
            // Mask entries are computed only for row 0; any other row leaves all of them zero.
            if (i == 0)
            {
                GetMaskTable()[b] = (short)(CodecTables.Table62[b] * GetPrimaryTable()[b] >> 11);
            }
            else
            {
                GetMaskTable()[b] = 0;
            }

            num += GetPrimaryTable()[b];
        }

        // Returns the rounded mean of the 16 primary entries, which sum to p0 + 15 * p1. If all
        // are 256 the sum is 4096, and (4096 + 8) >> 4 = 256.
        return (num + 8) >> 4;
    }
}
