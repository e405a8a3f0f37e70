/*
 * Holds two readonly sizes for a counted item; they are checked once in the constructor, and the
 * getters only return them.
 */
using System;
using ZenbeMex;
internal sealed class BlockSpec : CountedItem
{
    public BlockSpec(RandomSource3 context, int headerIndex, int dataIndex, int outputRowCount)
        : base(context, headerIndex)
    {
        // Odd row counts and counts below 30 are rejected: 31 fails the parity test, 28 fails the
        // minimum and 30 passes. The width is stored from dataIndex without a check.
        if ((outputRowCount % 2) == 1)
            throw new ArgumentException(StringTable2.Lookup(-2077779303));
        if (outputRowCount < 30)
            throw new ArgumentException(StringTable2.Lookup(-2077779286));

        this.width = dataIndex;
        this.height = outputRowCount;
    }
    public int GetWidth()
    {
        return this.width;
    }
    public int GetHeight()
    {
        return this.height;
    }
    private readonly int width;
    private readonly int height;
}
