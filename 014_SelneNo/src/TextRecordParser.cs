/*
 * Recognizes a text chunk by its signature and decodes it. It reads a versioned header, then a
 * 4-byte big-endian length, then that many bytes, which a named encoding turns into the text.
 */
using SelneNo;

internal sealed class TextRecordParser : ChunkReaderBase
{
    public TextRecordParser()
    {
    }

    public override bool CanDecode(StreamContainer stream)
    {
        return MatchSignature(stream, 1634494835);
    }

    public override WmfObjectBase Decode(StreamContainer stream)
    {
        TextChunk2 chunk = new TextChunk2(ReadVersionedHeader(stream, typeof(TextChunk2), 1634494835));
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        byte[] data = PsdStrings.ReadBytes(stream, length);
        chunk.SetText(EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetString(data, 0, data.Length));
        return chunk;
    }
}
