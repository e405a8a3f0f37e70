/*
 * Reads every byte from the stream's current position to its end into a binary blob; the stream
 * must support Length and Position.
 */
using System.IO;

internal sealed class StreamPayloadReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        var blob = new BinaryBlob();
        long start = reader.BaseStream.Position;
        int length = (int)(reader.BaseStream.Length - start);
        blob.SetBytes(reader.ReadBytes(length));
        return blob;
    }
}
