/*
 * Reads a block of font entries from the stream in the shared state, builds one FontRecord2 per
 * entry and adds each to the context; the other classes here only hold data.
 */
using System.IO;

internal sealed class RecordReader : RecordHandler
{
    public override void ReadRecord(StreamFilterState state)
    {
        // Steps back one byte before reading the 32-bit length; the stored offset is that length
        // plus 8.
        state.GetStream().Seek(-1L, SeekOrigin.Current);
        SetOffset(state.GetReader().ReadInt32() + 8);
        // A 16-bit entry count, followed by two bytes that are skipped.
        int count = state.GetReader().ReadInt16();
        state.GetStream().Seek(2L, SeekOrigin.Current);
        for (int i = 0; i < count; i++)
        {
            // Each entry has a fixed layout: 4 skipped bytes, one 32-bit value that is read and
            // dropped, then the id, the name length and the name itself.
            state.GetStream().Seek(4L, SeekOrigin.Current);
            state.GetReader().ReadInt32();
            int id = state.GetReader().ReadInt32();
            int nameLength = state.GetReader().ReadInt32();
            string name = state.GetReader().ReadString(nameLength);
            state.GetStream().Seek(1L, SeekOrigin.Current);
            int size = state.GetReader().ReadInt32();
            state.GetStream().Seek(1L, SeekOrigin.Current);
            byte[] attributes = state.GetReader().ReadBytes(11);
            // Weight is byte 3 times 100, so 4 gives 400; the flag is true when byte 8 is 9 or
            // more.
            int weight = attributes[3] * 100;
            bool flag = attributes[8] >= 9;
            FontRecord2 record = new FontRecord2();
            record.SetId(id);
            record.SetName(name);
            record.SetSize(size);
            record.SetWeight(weight);
            record.SetFlag(flag);
            state.GetContext().AddFont(record);
        }
    }
}

internal sealed class MarkerRecord
{
}

internal sealed class IndexRange
{
    public int StartIndex;
    public int EndIndex;
    public int Count;
    public int Offset;
}

internal sealed class ObjectTable
{
    private int _itemCount;
    private RgbaBytes _items;

    public ObjectTable()
    {
        this._items = new RgbaBytes();
    }

    public int GetItemCount()
    {
        return this._itemCount;
    }

    public void SetItemCount(int value)
    {
        this._itemCount = value;
    }

    public RgbaBytes GetItems()
    {
        return this._items;
    }
}
