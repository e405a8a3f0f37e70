/*
 * Reads an EMF comment that embeds a Windows metafile. It reads the version, skips a 16-bit field,
 * then reads the checksum, flags and size, and finally skips the embedded metafile bytes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentReader3
{
    public EmfCommentReader3()
    {
    }

    public static EmfCommentWindowsMetaFile ReadCommentWindowsMetaFile(
        EmfRecord record,
        BinaryReader reader,
        EmfCommentRecordType.CommentIdentifierEnum identifier,
        SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment publicIdentifier)
    {
        var comment = new EmfCommentWindowsMetaFile(record)
        {
            CommentIdentifier = identifier,
            PublicCommentIdentifier = publicIdentifier
        };
        comment.Version = (SelneNo.FileFormats.Wmf.Consts.WmfMetafileVersion)reader.ReadInt16();
        reader.ReadInt16();
        comment.Checksum = reader.ReadInt32();
        comment.Flags = reader.ReadInt32();
        comment.WinMetafileSize = reader.ReadInt32();
        // The payload is not kept; seeking by WinMetafileSize leaves the reader just past it.
        reader.BaseStream.Seek(comment.WinMetafileSize, SeekOrigin.Current);

        return comment;
    }
}
