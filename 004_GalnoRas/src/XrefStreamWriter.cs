/*
 * Writes a PDF cross-reference stream object. The table's ranges are packed into binary entries,
 * which may be Flate-compressed. The entries are emitted after a dictionary that holds the type,
 * the field widths, the trailer entries and the length.
 */
using System.IO;

internal sealed class XrefStreamWriter : PdfIndirectObject
{
    private readonly ColorTable table;
    private readonly PdfTrailer trailer;

    public XrefStreamWriter(FormFieldContext context, ColorTable table, PdfTrailer trailer) : base(context)
    {
        this.table = table;
        this.trailer = trailer;
    }

    protected override void WriteBody(PdfWriter writer)
    {
        MemoryStream memoryStream = GetTableEntriesStream();
        using (memoryStream)
        {
            MemoryStream encodedStream = new MemoryStream();
            try
            {
                // Compression is chosen from the raw entry length before the dictionary is
                // written, so the filter's own entries and /Length match the bytes that follow.
                StreamFilter filter = GetFilter(memoryStream.Length);
                Stream target = (filter != null) ? filter.Encode(encodedStream) : encodedStream;
                target.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                writer.BeginDictionary();
                writer.WriteLine("/Type", "/XRef");
                // The field widths of 1, 4 and 2 bytes follow the byte, the second value and the
                // short that GetTableEntriesStream writes for each entry.
                writer.WriteLine("/W", "[1 4 2]");
                trailer.WriteDictionary(writer);
                if (filter != null)
                {
                    filter.WriteDictionaryEntries(writer);
                }

                writer.Write("/Length", (int)encodedStream.Length);
                writer.EndDictionary();
                writer.WriteLine("stream");
                writer.Write(encodedStream.GetBuffer(), 0, (int)encodedStream.Length);
                writer.WriteNewLine();
                writer.Write("endstream");
            }
            finally
            {
                encodedStream.Dispose();
            }
        }
    }

    private MemoryStream GetTableEntriesStream()
    {
        MemoryStream stream = new MemoryStream();
        BigEndianWriter entryWriter = new BigEndianWriter(stream);
        for (int index = 0; index < table.Ranges().GetCount(); index++)
        {
            Triplet entry = table.Ranges().GetItem(index);
            entryWriter.Write((byte)entry.GetFirst());
            entryWriter.Write(entry.GetSecond());
            entryWriter.WriteShort(entry.GetThird());
        }

        return stream;
    }

    private StreamFilter GetFilter(long length)
    {
        // Streams under 200 bytes stay uncompressed; if each entry takes the 7 bytes declared by
        // /W, 20 entries give 140 bytes and no filter.
        if (length < 200)
        {
            return null;
        }

        // Compression is used only when the owning document's standard is PDF 1.5.
        if (GetOwner().Parent().GetPdfStandard() != PdfStandard.Pdf15)
        {
            return null;
        }

        return new FlateDecodeFilter();
    }
}
