/*
 * Turns a generic packet header into a comment record by reading as many bytes as the record's
 * Offset reports and storing them as the comment data. It then hands the new record back through
 * the ref parameter and always reports success.
 */
#nullable disable
using System.IO;

#nullable enable

internal sealed class PayloadReader8 : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        EmfPlusCommentRecord commentRecord = new EmfPlusCommentRecord(header);
        BinaryReader binaryReader = new BinaryReader(stream);
        commentRecord.SetCommentData(binaryReader.ReadBytes(commentRecord.Offset()));
        header = commentRecord;
        return true;
    }
}
