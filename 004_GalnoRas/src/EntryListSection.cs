/*
 * Keeps a list of item-info entries read from a stream. Mode 0 stores the count as 16 bits and
 * other modes store it as 32 bits. Entries can be added or removed by id once the record is
 * loaded.
 */
using GalnoRas.Metadata.Common;
using System.IO;

internal sealed class EntryListSection : HeaderedRecord
{
    private IReadOnlyList<ItemInfoEntry> entries;

    public IReadOnlyList<ItemInfoEntry> Entries() { return this.entries; }
    private void SetEntries(IReadOnlyList<ItemInfoEntry> value) { this.entries = value; }

    public void RemoveById(uint id)
    {
        this.RequireLoaded();

        var entries = (ReadOnlyList<ItemInfoEntry>)this.Entries();
        // Walks backwards so a removal does not shift unvisited items, and removes every entry
        // with the id.
        for (int i = entries.Count - 1; i >= 0; i--)
        {
            if (entries[i].ItemId() == id)
            {
                entries.RemoveItemAt(i);
            }
        }
    }

    public uint AddEntry(string data, string type)
    {
        this.RequireLoaded();

        // The new id is one more than the last entry's id: with ids 3 and 7 it is 8, and on an
        // empty list it is 1.
        uint id = this.Entries().Count == 0 ? 1u : this.Entries()[this.Entries().Count - 1].ItemId() + 1u;
        ((ReadOnlyList<ItemInfoEntry>)this.Entries()).AddItem(new ItemInfoEntry(id, data, type, this.GetSource()));

        return id;
    }

    protected override void ReadPayload()
    {
        base.ReadPayload();

        this.GetStream().Seek(this.GetOffset(), SeekOrigin.Begin);

        uint length = this.GetMode() == 0 ? this.GetTextCodec().ReadUInt16(this.GetStream(), 2) : this.GetTextCodec().ReadUInt32(this.GetStream(), 4);

        var list = new ReadOnlyList<ItemInfoEntry>();

        for (int i = 0; i < length; i++)
        {
            BinaryBox box = this.GetSource().CreateBox();
            box.EnsureLoaded();

            // Moves past the box just read so the next box starts right after it.
            this.GetStream().Seek(box.Offset + box.LongSize, SeekOrigin.Begin);

            list.AddItem((ItemInfoEntry)box);
        }

        this.SetEntries(list);
    }

    protected override void WritePayload(Stream saveStream)
    {
        if (this.GetMode() == 0)
        {
            this.GetTextCodec().WriteUInt(saveStream, (ushort)this.Entries().Count);
        }
        else
        {
            this.GetTextCodec().WriteUInt(saveStream, (uint)this.Entries().Count);
        }

        for (int i = 0; i < this.Entries().Count; i++)
        {
            this.Entries()[i].Save(saveStream);
        }
    }
}
