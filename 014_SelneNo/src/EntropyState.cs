using System;

/// <summary>
/// Holds counters plus fixed-size tables: a 16-entry vector and byte array, a 16x16 Table2 and an
/// 8x16 Table1. Reset and CopyTo depend on these sizes.
/// </summary>
internal sealed class EntropyState
{
    private short[] _flatTable1;
    private short[] _flatTable2;
    private long _low;
    private long _high;
    private long _count;
    private long _code;
    private long _mask;
    private int _bits;
    private byte[] _bytes;
    private int _index;
    private int _flags;
    private short[][] _table1;
    private short[][] _table2;
    private short[] _vector;

    public EntropyState()
    {
        this.ResetState(true);
    }

    public long GetLow()
    {
        return this._low;
    }

    public void SetLow(long value)
    {
        this._low = value;
    }

    public long GetHigh()
    {
        return this._high;
    }

    public void SetHigh(long value)
    {
        this._high = value;
    }

    public long GetCount()
    {
        return this._count;
    }

    public void SetCount(long value)
    {
        this._count = value;
    }

    public long GetCode()
    {
        return this._code;
    }

    public void SetCode(long value)
    {
        this._code = value;
    }

    public long GetMask()
    {
        return this._mask;
    }

    public void SetMask(long value)
    {
        this._mask = value;
    }

    public int GetBits()
    {
        return this._bits;
    }

    public void SetBits(int value)
    {
        this._bits = value;
    }

    public byte[] GetBytes()
    {
        return this._bytes;
    }

    public void SetBytes(byte[] value)
    {
        this._bytes = value;
    }

    public int GetIndex()
    {
        return this._index;
    }

    public void SetIndex(int value)
    {
        this._index = value;
    }

    public int GetFlags()
    {
        return this._flags;
    }

    public void SetFlags(int value)
    {
        this._flags = value;
    }

    public short[][] GetTable1()
    {
        return this._table1;
    }

    private void SetTable1(short[][] value)
    {
        this._table1 = value;
    }

    public short[][] GetTable2()
    {
        return this._table2;
    }

    private void SetTable2(short[][] value)
    {
        this._table2 = value;
    }

    public short[] GetVector()
    {
        return this._vector;
    }

    private void SetVector(short[] value)
    {
        this._vector = value;
    }

    /// <summary>
    /// Sums the counters and mask and ORs the flags. Bits, index and tables are left as they are.
    /// </summary>
    public void Add(EntropyState statistics)
    {
        this.SetLow(this.GetLow() + statistics.GetLow());
        this.SetHigh(this.GetHigh() + statistics.GetHigh());
        this.SetCode(this.GetCode() + statistics.GetCode());
        this.SetCount(this.GetCount() + statistics.GetCount());
        this.SetFlags(this.GetFlags() | statistics.GetFlags());
        this.SetMask(this.GetMask() + statistics.GetMask());
    }

    /// <summary>
    /// Copies only the six counters. CopyTo adds bits, index and the tables.
    /// </summary>
    public void CopyFrom(EntropyState statistics)
    {
        this.SetLow(statistics.GetLow());
        this.SetHigh(statistics.GetHigh());
        this.SetCode(statistics.GetCode());
        this.SetCount(statistics.GetCount());
        this.SetFlags(statistics.GetFlags());
        this.SetMask(statistics.GetMask());
    }

    public short[] Flatten1()
    {
        short[][] table = this.GetTable1();
        // The buffer is allocated once and then reused, so every call returns the same array,
        // overwritten each time. Its size is the row count times the first row's length, so all
        // rows must be the same length.
        short[] flat = this._flatTable1 ?? new short[table.Length * table[0].Length];
        int position = 0;
        foreach (short[] row in table)
        {
            for (int j = 0; j < row.Length; j++)
            {
                flat[position++] = row[j];
            }
        }

        this._flatTable1 = flat;
        return flat;
    }

    public short[] Flatten2()
    {
        short[][] table = this.GetTable2();
        short[] flat = this._flatTable2 ?? new short[table.Length * table[0].Length];
        int position = 0;
        foreach (short[] row in table)
        {
            for (int j = 0; j < row.Length; j++)
            {
                flat[position++] = row[j];
            }
        }

        this._flatTable2 = flat;
        return flat;
    }

    /// <summary>
    /// The reverse of Flatten1. values must hold at least the total cell count of Table1.
    /// </summary>
    public void FillTable1(short[] values)
    {
        int position = 0;
        foreach (short[] row in this.GetTable1())
        {
            for (int j = 0; j < row.Length; j++)
            {
                row[j] = values[position++];
            }
        }
    }

    public void FillTable2(short[] values)
    {
        int position = 0;
        foreach (short[] row in this.GetTable2())
        {
            for (int j = 0; j < row.Length; j++)
            {
                row[j] = values[position++];
            }
        }
    }

    /// <summary>
    /// mask = (code + count) * factor + 256 * (low + high). For example, code 2, count 3, factor 4,
    /// low 1 and high 1 give 20 + 512 = 532.
    /// </summary>
    public void Scale(int factor)
    {
        this.SetMask((this.GetCode() + this.GetCount()) * factor + 256L * (this.GetLow() + this.GetHigh()));
    }

    /// <summary>
    /// With copyCaches set, the target's arrays must already be at least as large as these, because
    /// Array.Copy writes into them in place.
    /// </summary>
    public void CopyTo(EntropyState statistics, bool copyCaches)
    {
        statistics.CopyFrom(this);
        statistics.SetBits(this.GetBits());
        statistics.SetIndex(this.GetIndex());
        if (!copyCaches)
        {
            return;
        }

        Array.Copy(this.GetVector(), statistics.GetVector(), this.GetVector().Length);
        Array.Copy(this.GetBytes(), statistics.GetBytes(), this.GetBytes().Length);
        ArrayUtils2.CopyJaggedArray(this.GetTable2(), statistics.GetTable2());
        ArrayUtils2.CopyJaggedArray(this.GetTable1(), statistics.GetTable1());
    }

    /// <summary>
    /// The arrays are kept. A flush zeroes them in place, so references already handed out stay
    /// valid. The 16 and 8 bounds match AllocateTables.
    /// </summary>
    public EntropyState Reset(bool flushInternalState)
    {
        this.ResetState(false);
        if (!flushInternalState)
        {
            return this;
        }

        for (int i = 0; i < 16; i++)
        {
            this.GetVector()[i] = 0;
            this.GetBytes()[i] = 0;
            for (int j = 0; j < 16; j++)
            {
                this.GetTable2()[i][j] = 0;
            }
        }

        for (int k = 0; k < 8; k++)
        {
            for (int j = 0; j < 16; j++)
            {
                this.GetTable1()[k][j] = 0;
            }
        }

        return this;
    }

    private void ResetState(bool initialize)
    {
        this.SetLow(0);
        this.SetHigh(0);
        this.SetCode(0);
        this.SetCount(0);
        this.SetFlags(0);
        // Every reset restores this same mask, not zero.
        this.SetMask(36028797018963967L);
        this.SetBits(0);
        this.SetIndex(0);
        // Only the constructor passes true. Later resets keep the existing arrays and their
        // contents.
        if (initialize)
        {
            this.AllocateTables();
        }
    }

    private void AllocateTables()
    {
        this.SetVector(new short[16]);
        this.SetTable2(new short[16][]);
        for (int i = 0; i < this.GetTable2().Length; i++)
        {
            this.GetTable2()[i] = new short[16];
        }

        this.SetTable1(new short[8][]);
        for (int i = 0; i < this.GetTable1().Length; i++)
        {
            this.GetTable1()[i] = new short[16];
        }

        this.SetBytes(new byte[16]);
    }
}
