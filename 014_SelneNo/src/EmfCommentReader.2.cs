/*
 * Reads an EMF begin-group comment: a rectangle, a description length in UTF-16 code units, and
 * that many characters decoded as little-endian UTF-16.
 */
using System.IO;
using System.Text;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentReader
{
    public EmfCommentReader()
    {
    }

    public static EmfCommentBeginGroup ReadBeginGroupComment(EmfRecord record, BinaryReader reader, EmfCommentRecordType.CommentIdentifierEnum commentIdentifier, EmfEmrComment publicCommentIdentifier)
    {
        EmfCommentBeginGroup comment = new EmfCommentBeginGroup(record)
        {
            CommentIdentifier = commentIdentifier,
            PublicCommentIdentifier = publicCommentIdentifier
        };
        comment.Rectangle = RectangleSerializer.ReadRectangle(reader);
        comment.NDescription = reader.ReadInt32();
        // Rejects negative lengths, lengths whose byte count would overflow int, and, on seekable
        // streams, lengths longer than the remaining bytes allow; 10 remaining bytes allow at most
        // 5 characters.
        if (comment.NDescription < 0
            || comment.NDescription > int.MaxValue / 2
            || (reader.BaseStream.CanSeek && comment.NDescription > (reader.BaseStream.Length - reader.BaseStream.Position) / 2))
        {
            throw new InvalidDataException("Invalid comment description length.");
        }

        byte[] description = reader.ReadBytes(comment.NDescription * 2);
        comment.Description = Encoding.Unicode.GetString(description);
        return comment;
    }
}
