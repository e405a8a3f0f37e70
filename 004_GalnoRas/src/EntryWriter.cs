/*
 * Wraps a stream in a BinaryStreamReader once and hands that reader to the writer's apkg call.
 */
using System.IO;

internal sealed class EntryWriter
{
    private readonly BinaryStreamReader binaryStream;
    public EntryWriter(Stream stream)
    {
        binaryStream = new BinaryStreamReader(stream);
    }
    public void WriteTo(ObjectWriter writer)
    {
        writer.apkg(binaryStream);
    }
}
