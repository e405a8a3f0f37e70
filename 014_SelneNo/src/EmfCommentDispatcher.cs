/*
 * Reads the public-comment type that follows a comment identifier and hands the rest of the record
 * to a reader chosen by that type. Begin-group, end-group, multi-format and Windows-metafile
 * comments each have their own reader. Unicode comments and unknown values throw. A non-null
 * result replaces the caller's record and receives the record's data size.
 */
using System;
using System.IO;

internal sealed class EmfCommentDispatcher
{
    public EmfCommentDispatcher()
    {
    }

    public static bool ReadCommentRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, int recordDataSize, int ident)
    {
        // The identifier is not inspected here; it is cast and passed unchanged to whichever
        // reader is chosen.
        var comment = (SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum)ident;
        // This consumes 4 bytes, so each reader starts right after the comment type.
        var emrComment = (SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment)reader.ReadInt32();

        SelneNo.FileFormats.Emf.Emf.Records.EmfCommentPublicRecordType publicComment = null;
        // get the record
        switch (emrComment)
        {
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_BEGINGROUP:
                {
                    publicComment = EmfCommentReader.ReadBeginGroupComment(record, reader, comment, emrComment);
                    break;
                }
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_ENDGROUP:
                {
                    publicComment = EmfCommentEndGroupFactory.CreateCommentEndGroup(record, reader, comment, emrComment);
                    break;
                }
            // Both Unicode comment types are rejected with the same exception as unknown values.
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_UNICODE_STRING:
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_UNICODE_END:
                {
                    throw new ArgumentOutOfRangeException("emrComment");
                }

            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_MULTIFORMATS:
                {
                    publicComment = EmfCommentReader2.ReadMultiFormatsComment(record, reader, comment, emrComment);
                    break;
                }
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment.EMR_COMMENT_WINDOWS_METAFILE:
                {
                    publicComment = EmfCommentReader3.ReadCommentWindowsMetaFile(record, reader, comment, emrComment);
                    break;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException("emrComment");
                }
        }

        // If the chosen reader returns null, the caller's record is left untouched, DataSize is
        // not set, and false is returned.
        if (publicComment != null)
        {
            record = publicComment;
            publicComment.DataSize = recordDataSize;
            return true;
        }

        return false;
    }
}
