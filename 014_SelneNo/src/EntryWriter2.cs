/// <summary>
/// Fills a byte pair by reading the first byte and then the second from the context's active
/// writer. WriteWithHeader does so only when count is 1, and ignores size. WriteWithTag instead
/// stores the pair in the buffer's one-based item table at the tag.
/// </summary>
internal sealed class EntryWriter2 : CmxRecordReader2, IRecordWriter<BytePair2>
{

    public void Write(NestedStreamContext context, BytePair2 pair)
    {
        this.ReadPair(context, pair);
    }

    public void WriteWithHeader(NestedStreamContext context, BytePair2 pair, byte count, int size)
    {
        if (count == 1)
            this.ReadPair(context, pair);
    }

    public void WriteWithTag(NestedStreamContext context, BytePair2 pair, ushort tag)
    {
        OneBasedArray<BytePair2> items = context.GetBuffer().GetItems();
        items[tag] = pair;
    }

    private void ReadPair(NestedStreamContext context, BytePair2 pair)
    {
        pair.SetFirst(context.GetActiveWriter().ReadByte());
        pair.SetSecond(context.GetActiveWriter().ReadByte());
    }
}
