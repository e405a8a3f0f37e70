/*
 * Turns an EMF comment record into a typed public comment. It reads the comment kind from the
 * stream and passes the reader to the matching group, metafile or multi-format reader. On success
 * the caller's record is swapped through the ref parameter for the new object.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentReader3
{
    public static bool TryReadComment(ref EmfRecord record, BinaryReader baseReader, int dataStart, int recordType)
    {
        var commentIdentifier = (EmfCommentRecordType.CommentIdentifierEnum)recordType;
        // Reading the kind moves the reader four bytes on, so each dispatched reader starts right
        // after it.
        var type = (EmfEmrComment)baseReader.ReadInt32();
        EmfCommentPublicRecordType comment = null;
        switch (type)
        {
            case EmfEmrComment.EMR_COMMENT_BEGINGROUP:
                comment = EmfCommentReader.ReadBeginGroup(record, baseReader, commentIdentifier, type);
                break;
            case EmfEmrComment.EMR_COMMENT_ENDGROUP:
                comment = EmfCommentEndGroupFactory.CreateEndGroup(record, baseReader, commentIdentifier, type);
                break;
            case EmfEmrComment.EMR_COMMENT_WINDOWS_METAFILE:
                comment = EmfCommentFactory.ReadWindowsMetaFileComment(record, baseReader, commentIdentifier, type);
                break;
            case EmfEmrComment.EMR_COMMENT_MULTIFORMATS:
                comment = MultiFormatCommentReader.ReadMultiFormatsComment(record, baseReader, commentIdentifier, type);
                break;
            case EmfEmrComment.EMR_COMMENT_UNICODE_STRING:
            // Both Unicode kinds throw, as unlisted kinds do, instead of returning false.
            case EmfEmrComment.EMR_COMMENT_UNICODE_END:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312938058));
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312938013));
        }

        // A reader that returns null leaves the caller's record untouched and yields false.
        if (comment != null)
        {
            record = comment;
            comment.DataSize = dataStart;
            return true;
        }

        return false;
    }
}
