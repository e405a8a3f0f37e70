/*
 * Serializes the groups of an ObjectHandleTable into a binary table, compresses it with LzEncoder,
 * and writes the result to the stream when Close is called. Close records the compressed and
 * uncompressed lengths on the table through axoj before writing. The output stream is written here
 * but not closed.
 */
using System;
using System.IO;
using ZenviNor;
internal sealed class ResourceTableWriter : CadDwgStreamReader
{
    private Stream outputStream;
    private ObjectHandleTable handleTable;
    private DimensionData dimensionData;
    public ResourceTableWriter(Stream outstream, ObjectHandleTable drawing, DimensionData encoding)
    {
        outputStream = outstream;
        handleTable = drawing;
        dimensionData = encoding;
    }
    public override void Close()
    {
        byte[] table = BuildTable();
        byte[] compressed = CompressTable(table);
        handleTable.axoj().diic(compressed.Length);
        handleTable.axoj().diia(table.Length);
        outputStream.Write(compressed, 0, compressed.Length);
    }
    private byte[] BuildTable()
    {
        MemoryStream memoryStream = new MemoryStream();
        // The header is five 4-byte integers, so group records begin at offset 20; position tracks
        // where the next record starts.
        int position = 20;
        ByteConverter.WriteInteger(memoryStream, handleTable.axok().Count, 4);
        ByteConverter.WriteInteger(memoryStream, 2, 4);
        ByteConverter.WriteInteger(memoryStream, 29696, 4);
        ByteConverter.WriteInteger(memoryStream, 0, 4);
        ByteConverter.WriteInteger(memoryStream, handleTable.axok().Count, 4);
        foreach (EntityGroup item in handleTable.axok())
        {
            ByteConverter.WriteInt64(item.GetPosition(), memoryStream);
            ByteConverter.WriteInteger(memoryStream, item.GetWidth(), 4);
            ByteConverter.WriteInteger(memoryStream, item.GetHeight(), 4);
            ByteConverter.WriteInteger(memoryStream, 1, 4);
            ByteConverter.WriteInteger(memoryStream, item.GetLineIndex(), 4);
            ByteConverter.WriteInteger(memoryStream, item.GetStartIndex(), 4);
            ByteConverter.WriteInteger(memoryStream, item.GetLength(), 4);
            byte[] array = ByteConverter.EncodeString(item.GetText(), dimensionData.GetStyle(), CodePages.Default);
            memoryStream.Write(array, 0, array.Length);
            // Each group owns a fixed 96-byte slot: 32 bytes of fields, then the encoded text,
            // with any gap zero-filled once a later write moves past it.
            memoryStream.Position = position += 96;
            foreach (MetricsRecord item2 in item.GetFragments())
            {
                ByteConverter.WriteInteger(memoryStream, item2.GetFirstValue(), 4);
                ByteConverter.WriteInteger(memoryStream, item2.GetSecondValue(), 4);
                ByteConverter.WriteInt64(item2.GetTotalValue(), memoryStream);
                // Fragment records are 16 bytes each (4+4+8) and follow their group's slot, e.g. a
                // group at 20 with two fragments puts them at 116 and 132 and the next group at
                // 148.
                memoryStream.Position = position += 16;
            }
        }
        return memoryStream.ToArray();
    }
    private byte[] CompressTable(byte[] data)
    {
        LzEncoder encoder = new LzEncoder(data);
        return encoder.Compress();
    }
}
