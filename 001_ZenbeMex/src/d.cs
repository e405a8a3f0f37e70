/// <summary>
/// ByteSinkStream3 forwards writes to an IByteBuffer2. OddRowBorderApplier passes level 5 to every
/// item of a row whose first key is odd and level 6 to every item of a row whose last key is odd,
/// so a row odd at both ends gets 5 and then 6.
/// </summary>
internal sealed class ByteSinkStream3 : ByteStream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IByteBuffer2 sink;
    public ByteSinkStream3(IByteBuffer2 sink)
    {
        this.sink = sink;
    }

    public IByteBuffer2 GetSink()
    {
        return sink;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Arguments are checked even for zero counts, but an empty write never reaches the sink.
        Guard.CheckBuffer(buffer, offset, count);
        if (count > 0)
        {
            sink.Write(buffer, offset, count);
        }
    }

    public override void WriteByte(byte value)
    {
        sink.Write(new byte[] { value }, 0, 1);
    }
}

internal sealed class OddRowBorderApplier : IConsumer<ParseContext>
{
    public OddRowBorderApplier()
    {
    }

    public void Apply(ParseContext context)
    {
        // Enumerable.First and Last throw InvalidOperationException for a row with no keys. Both
        // queries are lazy, so rows are tested inside ApplyLevel. Example: keys 3, 4, 7 get both
        // levels, while keys 2, 5 get only level 6.
        System.Collections.Generic.IEnumerable<ItemCollection3> oddStartRows = System.Linq.Enumerable.Where<ItemCollection3>(context.GetEntries(), (ItemCollection3 row) => System.Linq.Enumerable.First<int>(row.GetDistinctSortedKeys()) % 2 != 0);

        System.Collections.Generic.IEnumerable<ItemCollection3> oddEndRows = System.Linq.Enumerable.Where<ItemCollection3>(context.GetEntries(), (ItemCollection3 row) => System.Linq.Enumerable.Last<int>(row.GetDistinctSortedKeys()) % 2 != 0);

        ApplyLevel(oddStartRows, (LevelKind)5);
        ApplyLevel(oddEndRows, (LevelKind)6);
    }

    private static void ApplyLevel(System.Collections.Generic.IEnumerable<ItemCollection3> rows, LevelKind level)
    {
        foreach (ItemCollection3 row in rows)
        {
            // Level 5 applies only to rows whose first key is odd. Level 6 rows were already
            // selected by their odd last key.
            if (level == (LevelKind)6 || System.Linq.Enumerable.First<int>(row.GetDistinctSortedKeys()) % 2 != 0)
            {
                foreach (ILayoutItem item in row.Items())
                {
                    item.cejj(level);
                }
            }
        }
    }
}
