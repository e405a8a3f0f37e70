/*
 * Reads a PSD text chunk. CanRead checks for the chunk's signature at the current stream position.
 * Read takes the expected chunk header, then a 4-byte big-endian length, then that many bytes,
 * which it decodes as text in the encoding named by a resource string.
 */
#nullable disable
using ZenviNor;

#nullable enable

internal sealed class TextRecordHandler : PsdDecoder
{
    public override bool CanRead(StreamContainer stream) => PsdDecoder.IsMatchAt(stream, 1634494835);

    public override ContainerSegment Read(StreamContainer stream)
    {
        TextRecord8 record = new TextRecord8(PsdDecoder.ReadExpectedChunk(stream, typeof (TextRecord8), 1634494835));
        // For example, the length bytes 00 00 00 05 give a length of 5, so the next five bytes
        // become the text.
        int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        byte[] bytes = PsdStreamHelper.ReadExactBytes(stream, (long) num);
        int index = 0;
        int count = bytes.Length;
        record.SetText(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(bytes, index, count));
        return record;
    }
}
