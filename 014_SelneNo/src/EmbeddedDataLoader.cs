/*
 * Writes the first font part's content to the output stream through a big-endian writer. When the
 * source is a ForwardingDocumentElement, it first makes sure the default label is in the element's
 * first collection. It then reads the header and name index bytes, sized from the paired
 * CodeSource, into a memory buffer and parses one more index before copying the content. Any other
 * source is copied straight through. RunTransform instead writes character map segments built from
 * a CodeSource's context resources.
 */
using System.IO;

/// <summary>Copies embedded font data to the output stream.</summary>
internal sealed class EmbeddedDataLoader : ReaderFactory2
{
    public override void Execute()
    {
        ForwardingDocumentElement element = source as ForwardingDocumentElement;
        if (element != null)
        {
            using (BigEndianWriter writer = new BigEndianWriter(stream, false))
            {
                CodeSource code = (CodeSource)element.GetSecond();
                // The check keeps the default label from being added twice when Execute runs again
                // on the same element.
                if (!element.GetFirst().Contains(Label.GetDefault()))
                {
                    element.GetFirst().Add(Label.GetDefault());
                }

                using (MemoryStream buffer = new MemoryStream())
                using (OffsetStreamReader reader = new OffsetStreamReader(source.GetFont().GetParts()[0].GetContent(), 0L))
                {
                    PageCollection pages = new PageCollection();
                    // Header bytes come first, as many as the header size recorded in the
                    // CodeSource.
                    byte[] data = reader.ReadBytes(code.GetTables().GetHeader().GetFields().GetHeaderSize());
                    buffer.Write(data, 0, data.Length);
                    SegmentInfo nameIndex = code.GetTables().GetNameIndex();
                    // The name index span is inclusive of both ends, so start 4 and end 10 read 7
                    // bytes.
                    data = reader.ReadBytes((int)(nameIndex.GetEndOffset() - nameIndex.GetStartOffset() + 1L));
                    buffer.Write(data, 0, data.Length);
                    DataTableWriter indexReader = new DataTableWriter(reader);
                    SegmentInfo segments = new SegmentInfo();
                    indexReader.ReadIndex(segments);
                    PageEncoder encoder = new PageEncoder();
                    encoder.EncodePages(pages, segments);
                }

                byte[] content;
                // Reads the content stream's full length in one call, so that length must fit in
                // an int.
                using (BinaryReader binaryReader = new BinaryReader(source.GetFont().GetParts()[0].GetContent().GetStream()))
                {
                    content = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
                }
                writer.WriteBytes(content);
            }
        }
        else
        {
            using (BigEndianWriter writer = new BigEndianWriter(stream, false))
            {
                Stream input = source.GetFont().GetParts()[0].GetContent().GetStream();
                byte[] content;
                using (BinaryReader binaryReader = new BinaryReader(input))
                {
                    content = binaryReader.ReadBytes((int)input.Length);
                }
                writer.WriteBytes(content);
            }
        }
    }

    internal void RunTransform()
    {
        // The source must be a CodeSource here; any other type leaves code null, and the next line
        // throws.
        CodeSource code = source as CodeSource;
        using (BigEndianWriter writer = new BigEndianWriter(stream))
        {
            CharMapTableWriter tableWriter = new CharMapTableWriter(code.GetContext().GetResources(), writer);
            tableWriter.WriteSegments();
        }
    }
}
