/*
 * Wraps an already-read EMF record in an EmfCommentEndGroup and stamps it with the comment
 * identifier and public comment identifier the caller has already parsed.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

sealed class EmfCommentEndGroupFactory
{
    public static EmfCommentEndGroup CreateCommentEndGroup(EmfRecord record, BinaryReader stream, EmfCommentRecordType.CommentIdentifierEnum commentIdentifier, EmfEmrComment publicCommentIdentifier) => new EmfCommentEndGroup(record)
    {
        CommentIdentifier = commentIdentifier,
        PublicCommentIdentifier = publicCommentIdentifier
    };
}
