/// <summary>
/// Writes one section page to the output stream. ResourceTableWriter first renders the section body
/// into memory. A 20-byte page header is then built from the style table's page header, and a
/// checksum over header and body is patched into it. The header, the body and a 20-byte trailer are
/// concatenated and padded to a 32-byte boundary. Close must be called exactly once to emit
/// anything; the constructor only captures the stream, the table and the document.
/// </summary>
internal sealed class Dwg2004HeaderWriter : CadDwgStreamReader
{
    private System.IO.Stream output;

    private ObjectHandleTable table;

    private DimensionData document;

    public Dwg2004HeaderWriter(System.IO.Stream stream, DwgDocumentState state, DimensionData documentData)
    {
        output = stream;
        table = state.GetStyleTable();
        document = documentData;
    }

    public override void Close()
    {
        System.IO.MemoryStream dataStream = new System.IO.MemoryStream();
        System.IO.MemoryStream headerStream = new System.IO.MemoryStream();
        System.IO.MemoryStream resultStream = new System.IO.MemoryStream();
        // The section body is produced first; the header fields below are read from the page
        // header only after this writer has run.
        new ResourceTableWriter(dataStream, table, document).Close();
        table.GetPageHeader().SetPageType(1097007163);
        table.GetPageHeader().SetCompressionType(2);
        ByteConverter.WriteInteger(headerStream, table.GetPageHeader().GetPageType(), 4);
        ByteConverter.WriteInteger(headerStream, table.GetPageHeader().GetDecompressedSize(), 4);
        ByteConverter.WriteInteger(headerStream, table.GetPageHeader().GetCompressedSize(), 4);
        ByteConverter.WriteInteger(headerStream, table.GetPageHeader().GetCompressionType(), 4);
        // Placeholder for the checksum, so that the header is checksummed with zero in that slot.
        ByteConverter.WriteInteger(headerStream, 0, 4);
        // Checksums the header first, seeded with 0, then continues the same running value over
        // the body bytes.
        uint checksum = CalculateChecksum(dataStream.ToArray(), headerStream.ToArray());
        // Offset 16 is the fifth 4-byte field, the zero placeholder written just above, which now
        // receives the checksum.
        headerStream.Seek(16L, System.IO.SeekOrigin.Begin);
        ByteConverter.WriteInteger(headerStream, (int)checksum, 4);
        headerStream.WriteTo(resultStream);
        dataStream.WriteTo(resultStream);
        // Trailer mirrors the header layout but with zero sizes and zero checksum.
        ByteConverter.WriteInteger(resultStream, table.GetPageHeader().GetPageType(), 4);
        ByteConverter.WriteInteger(resultStream, 0, 4);
        ByteConverter.WriteInteger(resultStream, 0, 4);
        ByteConverter.WriteInteger(resultStream, table.GetPageHeader().GetCompressionType(), 4);
        ByteConverter.WriteInteger(resultStream, 0, 4);
        byte[] data = resultStream.ToArray();
        // Pads the whole page to a multiple of 32 bytes; for example, 100 bytes gives 100 % 32 =
        // 4, so 28 bytes of padding make 128.
        if (data.Length % 32 != 0)
        {
            int padding = 32 - data.Length % 32;
            data = SectionWriter.PadToBlock(data, padding);
        }
        output.Write(data, 0, data.Length);
    }

    private uint CalculateChecksum(byte[] data, byte[] header)
    {
        return ZenviNor.FileFormats.Cad.Dwg.R2004.SectionPageDataChecksum.Calculate(ZenviNor.FileFormats.Cad.Dwg.R2004.SectionPageDataChecksum.Calculate(0u, header, (uint)header.Length), data, (uint)data.Length);
    }
}
