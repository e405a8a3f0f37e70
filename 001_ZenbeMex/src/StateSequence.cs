/*
 * Holds one to eight ChainEntry items on top of a BitmapData2 base, which receives the random
 * source and a stream size computed from the first entry. ValidateLines runs inside the base
 * constructor call, so a null array or one of the wrong size fails before the base is built and
 * before the first entry is read. Count and ItemAt give read access, and ItemAt rejects any index
 * outside the array.
 */
using System;

internal sealed class StateSequence : BitmapData2
{
    public StateSequence(
        ChainEntry[] lines,
        RandomSource random) : base(random, ByteWriter2.GetStreamSize(ValidateLines(lines)[0]))
    {
        this.lines = lines;
    }

    private static ChainEntry[] ValidateLines(ChainEntry[] lines)
    {
        if (lines == null)
        {
            throw new ArgumentNullException("lines");
        }
        if (lines.Length < 1 || lines.Length > 8)
        {
            throw new ArgumentException("CellGridLines.BorderMaxCount", "lines");
        }
        return lines;
    }

    /// <summary>
    /// The caller's array is stored as passed, so later changes to it show through Count and
    /// ItemAt.
    /// </summary>
    private readonly ChainEntry[] lines;

    public int Count() => lines.Length;

    public ChainEntry ItemAt(
        int index)
    {
        if (index < 0 || index >= lines.Length)
        {
            throw new ArgumentOutOfRangeException("Index");
        }

        return lines[index];
    }
}
