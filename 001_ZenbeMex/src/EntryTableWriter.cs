/// <summary>
/// Writes a binary table for a list of page buffers: a fixed header, one full record per page, and
/// a separate name-plus-offset record per page. Names come from a fixed prefix plus the page's
/// grouped index, encoded with the supplied text encoding, so a page yields the same name bytes in
/// both record kinds.
/// </summary>
internal sealed class EntryTableWriter : IEntryTableWriter
{
    internal EntryTableWriter(System.Collections.Generic.List<PageBuffer> pageList, System.Text.Encoding textEncoding)
    {
        pages = pageList;
        encoding = textEncoding;
    }

    void IEntryTableWriter.WriteHeader(EntryContext context)
    {
        ByteWriter writer = context.GetWriter();
        // The header is a fixed byte sequence that does not depend on the pages; changing any
        // value changes the layout that readers expect.
        writer.Write(1413564248u);
        writer.Write(24u);
        writer.Write(1u);
        writer.Write((byte)1);
        writer.Write((byte)1);
        writer.Write((byte)3);
        writer.Write((byte)0);
        writer.Write((byte)6);
        writer.Write((byte)2);
        writer.Write((byte)12);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write((byte)0);
        writer.Write((byte)1);
    }

    void IEntryTableWriter.WriteEntry(EntryContext context, int index)
    {
        ByteWriter writer = context.GetWriter();
        PageBuffer page = pages[index];
        string name = GetEntryName(page);
        byte[] nameBytes = encoding.GetBytes(name);
        // The name length is stored in a single byte ahead of the name bytes.
        writer.Write((byte)nameBytes.Length);
        writer.Write(nameBytes);
        writer.Write((byte)10);
        // The item count, the length and the offset are each written twice as variable-length
        // integers.
        writer.Write(VarIntCodec.EncodeVarInt(page.GetItems().Count));
        writer.Write(VarIntCodec.EncodeVarInt(page.GetItems().Count));
        writer.Write(VarIntCodec.EncodeVarInt(page.GetLength()));
        writer.Write(VarIntCodec.EncodeVarInt(page.GetOffset()));
        writer.Write(VarIntCodec.EncodeVarInt(page.GetLength()));
        writer.Write(VarIntCodec.EncodeVarInt(page.GetOffset()));
    }

    void IEntryTableWriter.WriteOffset(EntryContext context, int index, int offset)
    {
        ByteWriter writer = context.GetWriter();
        string name = GetEntryName(pages[index]);
        byte[] nameBytes = encoding.GetBytes(name);
        writer.Write((byte)nameBytes.Length);
        writer.Write(nameBytes);
        // Unlike the entry record, this record stores the offset as a fixed 32-bit integer.
        writer.WriteInt32(offset);
    }

    int IEntryTableWriter.GetCount() => pages.Count;

    /// <summary>
    /// There are no reserved entries; every counted entry is a page.
    /// </summary>
    int IEntryTableWriter.GetReservedCount() => 0;

    private static string GetEntryName(PageBuffer page) => StringTable.GetString(1247788502) + FormatHelper.FormatIntGrouped(page.GetIndex());

    private readonly System.Collections.Generic.List<PageBuffer> pages;

    private readonly System.Text.Encoding encoding;
}
