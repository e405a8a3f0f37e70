/*
 * Keeps two uint arrays sized from stored values. Setting the min value allocates `values` with
 * one slot per four units, rounded up, and setting the max value sizes `ranges` the same way.
 * SetValues swaps in the caller's array as-is, but SetRanges only copies into the array that
 * SetMaxValue allocated, so SetMaxValue must run first. Step and count are plain stored numbers.
 */
using System;

internal sealed class BitBuffer2 : IUnsignedValues
{
    private uint[] values;
    private uint minValue;
    private uint[] ranges;
    private uint maxValue;
    private uint count;
    private uint step;

    public BitBuffer2()
    {
        this.minValue = 0u;
        this.values = null;
        this.maxValue = 0u;
        this.ranges = null;
        this.step = 0u;
        this.count = 0u;
    }

    public uint GetMinValue()
    {
        return this.minValue;
    }

    public void SetMinValue(uint value)
    {
        this.minValue = value;
        // Low two bits zero means an exact multiple of four: 8 gives 2 slots, 10 gives 10>>2=2
        // plus 1 for the remainder, so 3 slots, and 0 gives an empty array.
        if ((minValue & 3u) == 0u)
        {
            values = new uint[(int)(value >> 2)];
            return;
        }
        values = new uint[(int)(value >> 2) + 1];
    }

    public uint[] GetValues()
    {
        return this.values;
    }

    public void SetValues(uint[] newValues)
    {
        this.values = newValues;
    }

    public uint GetMaxValue()
    {
        return this.maxValue;
    }

    public void SetMaxValue(uint value)
    {
        this.maxValue = value;
        // Same rounding as SetMinValue: a max of 13 gives 3+1=4 slots in ranges.
        if ((maxValue & 3u) == 0u)
        {
            ranges = new uint[(int)(value >> 2)];
            return;
        }
        ranges = new uint[(int)(value >> 2) + 1];
    }

    public uint[] GetRanges()
    {
        return this.ranges;
    }

    public void SetRanges(uint[] newRanges)
    {
        // Needs ranges already allocated by SetMaxValue; an input of a different length is ignored
        // and the existing contents stay unchanged.
        if (newRanges.Length == ranges.Length)
        {
            Array.Copy(newRanges, this.ranges, newRanges.Length);
        }
    }

    public uint GetStep()
    {
        return this.step;
    }

    public void SetStep(uint value)
    {
        this.step = value;
    }

    public uint GetCount()
    {
        return this.count;
    }

    public void __n4a41dfa5fd3ffaca86188402(uint value)
    {
        this.count = value;
    }
}
