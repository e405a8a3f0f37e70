using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Consts;
using System.Text;

/// <summary>
/// Provides methods which allow parsing part of EMF records
/// </summary>
internal sealed class EmfCommentReader
{
    /// <summary>
    /// Reads the group rectangle, the description length and then the UTF-16 description from the
    /// reader's current position.
    /// </summary>
    public static EmfCommentBeginGroup ReadBeginGroup(
        EmfRecord record,
        BinaryReader reader,
        EmfCommentRecordType.CommentIdentifierEnum commentIdentifier,
        EmfEmrComment publicCommentIdentifier)
    {
        var obj = new EmfCommentBeginGroup(record)
        {
            CommentIdentifier = commentIdentifier,
            PublicCommentIdentifier = publicCommentIdentifier
        };

        // Specifies the inclusive-inclusive coordinates of a rectangle (in logical coordinates) 
        // that encloses all graphics output between the begin and matching EMR_ENDGROUP records.
        // The group rectangle is intended as information for interpreters.
        // The group rectangle MUST NOT be used as a clipping region.
        obj.Rectangle = RectangleIO.ReadRectangle(reader);

        // The unsigned integer that represents the length of the Description field of the EMR_COMMENT_GROUP object (15), 
        // including padding (if present).
        // This length MUST be an even multiple of 4 bytes.
        obj.NDescription = reader.ReadInt32();

        // An optional string that contains descriptive information about the group. 
        // If this field is not present the Description Length field MUST be zero. 
        // There MUST NOT be more than one terminating UTF16 null character in this field 
        // and this character MUST be contiguous with the remainder of the string.
        long descriptionLength = Math.Max(0L, (long)obj.NDescription * 2);
        // NDescription counts UTF-16 characters, so the byte count is twice it, e.g. 6 gives 12
        // bytes. A negative count gives 0. On a seekable stream the count is also cut to the bytes
        // left.
        if (reader.BaseStream.CanSeek)
        {
            descriptionLength = Math.Min(descriptionLength, Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position));
        }

        // ReadBytes takes an int. It returns fewer bytes if the stream ends first.
        descriptionLength = Math.Min(descriptionLength, int.MaxValue);
        var descriptionBytes = reader.ReadBytes((int)descriptionLength);
        // Any terminating null character is kept in the resulting string.
        obj.Description = Encoding.Unicode.GetString(descriptionBytes);
        return obj;
    }
}
