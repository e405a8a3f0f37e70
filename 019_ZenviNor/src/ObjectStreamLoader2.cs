/*
 * Processes the source only when it is an ElementWrapper2. It makes sure the element's surface
 * carries the default string token. It then reads the font header's prefix bytes and table range
 * from the first settings entry into a memory buffer, builds a run-length table from that reader,
 * and serializes it with a fresh record. Finally it copies the whole stream of the first entry
 * into the output stream through BinaryStreamWriter3.
 */
using System.IO;

internal sealed class ObjectStreamLoader2 : EntityHandler3
{
    public override void Process()
    {
        ElementWrapper2 element = source as ElementWrapper2;
        // Any other source type returns without writing anything.
        if (element == null)
        {
            return;
        }

        using (BinaryStreamWriter3 writer = new BinaryStreamWriter3(stream, false))
        {
            TextFont3 font = (TextFont3)element.GetParameters();
            // The token is added only when absent, so repeated processing does not add it twice.
            if (!element.GetSurface().HasToken(StringToken.Default))
            {
                element.GetSurface().AddToken(StringToken.Default);
            }

            using (MemoryStream buffer = new MemoryStream())
            using (EntryStreamReader reader = new EntryStreamReader(source.GetSettings().GetEntries()[0].GetData(), 0L))
            {
                PrecinctRecord record = new PrecinctRecord();
                byte[] data = reader.ReadBytes(font.GetHeader().GetPrefix().GetSize());
                buffer.Write(data, 0, data.Length);
                // The range end is inclusive, so start 10 and end 19 read 10 bytes.
                data = reader.ReadBytes((int)(font.GetHeader().GetTableRange().GetEndOffset() - font.GetHeader().GetTableRange().GetStartOffset() + 1L));
                buffer.Write(data, 0, data.Length);
                TableWriter3 tableWriter = new TableWriter3(reader);
                RunLengthTable2 table = new RunLengthTable2();
                tableWriter.WriteTables(table);
                EntityBlobWriter blobWriter = new EntityBlobWriter();
                blobWriter.SerializeEntities(record, table);
            }

            byte[] content;
            // BinaryReader's default constructor closes the underlying stream when disposed, so
            // the first entry's stream is closed after this block. ReadBytes reads from the
            // stream's current position.
            using (BinaryReader binaryReader = new BinaryReader(source.GetSettings().GetEntries()[0].GetData().GetStream()))
            {
                content = binaryReader.ReadBytes((int)source.GetSettings().GetEntries()[0].GetData().GetStream().Length);
            }

            writer.WriteBytes(content);
        }
    }
}
