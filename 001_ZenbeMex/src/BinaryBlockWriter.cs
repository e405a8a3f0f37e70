/// <summary>
/// Copies items from a source into a writer, either every item in full (WriteEntries) or, through
/// WriteSelected, full content only for floating run starts and empty entries for the rest. Both
/// paths then call FinishEntries, write the source trailer and call Complete, in that order.
/// WriteItem writes one row and returns that index's result from the result builder. If a row
/// starts with a negative 16-bit header, it is parsed record by record so each tab index can be
/// remapped through MapIndex. Otherwise its bytes are copied unchanged, and the row is padded to an
/// even stream position.
/// </summary>
internal sealed class BinaryBlockWriter : BlockWriterBase
{
    internal BinaryBlockWriter(BinaryInput input, RecordHeader7 owner, RecordHeader7 header, bool createCollections, WriteOptions options)
        : base(input, owner, header, createCollections, options)
    { }

    public override void WriteEntries()
    {
        for (int index = 0; index < GetSource().GetCount(); index++)
            GetWriter().AddEntry(GetSource().GetItem(index));

        GetWriter().FinishEntries();
        GetWriter().GetTrailerWriter().Write(GetSource().GetTrailer());
        GetWriter().Complete();
    }

    public override void WriteSelected(IndexedList<int> leftUnchanged)
    {
        IndexedList<int> floatingRowRunStarts = GetFloatingRunStarts(leftUnchanged);

        for (int i = 0; i < GetSource().GetCount(); i++)
        {
            // Every source index still adds an entry, so the number of entries written matches the
            // source count. Indices that are not run starts get an empty AddEntry.
            if (!floatingRowRunStarts.Contains(i))
                GetWriter().AddEntry();
            else
                GetWriter().AddEntry(GetSource().GetItem(i));
        }

        GetWriter().FinishEntries();
        GetWriter().GetTrailerWriter().Write(GetSource().GetTrailer());
        GetWriter().Complete();
    }

    protected override WriteResult WriteItem(IndexedList<int> leftUnchanged, IndexedList<int> leftUnchangedToKeepWithNext, int index)
    {
        WriteRow(leftUnchanged, leftUnchangedToKeepWithNext, index);
        return GetResultBuilder().GetResult(index);
    }

    private void WriteRow(IndexedList<int> leftUnchanged, IndexedList<int> leftUnchangedToKeepWithNext, int index)
    {
        // BeginRow runs before the zero-size check, so an item of size 0 still produces a row,
        // with no bytes in it.
        GetWriter().BeginRow();

        GetSource().SelectItem(index);

        int itemSize = GetSource().GetItemSize(index);
        if (itemSize == 0)
            return;

        // A negative 16-bit header marks a structured row. A non-negative value is just the first
        // two bytes of raw row data.
        short header = GetReader().ReadInt16();
        if (header < 0)
        {
            GetWriter().GetStream().WriteValue((int)header);
            byte[] tempBuf = GetReader().ReadBytes(8);
            GetWriter().GetStream().Write(tempBuf, 0, tempBuf.Length);

            // Each record is a 16-bit flags word, a 16-bit tab index and operand bytes whose
            // length GetOperandSize derives from the flags. The loop continues while flag bit
            // 0x0020 is set.
            for (; ; )
            {
                ushort uFlags = GetReader().ReadUInt16();

                GetWriter().GetStream().WriteValue((int)uFlags);

                int tabIndex = GetReader().ReadUInt16();
                // The tab index is translated through MapIndex using both unchanged lists, and the
                // mapped value is written in place of the source value.
                int workIndex = BlockWriterBase.MapIndex(leftUnchanged, leftUnchangedToKeepWithNext, tabIndex);
                byte[] tabsDefns = GetReader().ReadBytes(BlockWriterBase.GetOperandSize(uFlags));

                GetWriter().GetStream().WriteValue(workIndex);
                GetWriter().GetStream().Write(tabsDefns, 0, tabsDefns.Length);

                // A record with bit 0x0020 clear is the last one. If that record also has bit
                // 0x0100, a 16-bit length and that many bytes follow and are copied unchanged.
                if ((uFlags & 0x0020) == 0)
                {
                    if ((uFlags & 0x0100) != 0)
                    {
                        int longSize = GetReader().ReadUInt16();
                        byte[] longUnk = GetReader().ReadBytes(longSize);

                        GetWriter().GetStream().WriteValue(longSize);
                        GetWriter().GetStream().Write(longUnk, 0, longUnk.Length);
                    }
                    break;
                }
            }
        }
        else
        {
            // Rewinds the two header bytes already read, so the raw copy of itemSize bytes
            // includes them.
            GetReader().BaseStream.Position -= 2L;

            byte[] rawData = GetReader().ReadBytes(itemSize);
            GetWriter().GetStream().Write(rawData, 0, rawData.Length);
        }

        // Adds one zero byte when the position is odd; for example, position 37 becomes 38, so
        // every row ends on an even offset.
        if (MathUtil.IsOdd(GetWriter().GetStream().GetBaseStream().Position))
            GetWriter().GetStream().Write((byte)0);
    }
}
