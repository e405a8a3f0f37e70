/*
 * Replaces the header with a content record built from it. The record's colour is read from the
 * stream by a four-byte reader.
 */
using System.IO;

internal sealed class ContentRecordReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        var content = new ContentRecord2(header);
        var binaryReader = new BinaryReader(stream);
        content.SetColor((CmykColor3)new FourByteReader().ReadPayload(binaryReader));

        header = content;
        return true;
    }
}
