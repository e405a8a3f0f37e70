/// <summary>
/// Builds a Windows-metafile comment record from an EMF record. It copies the two identifiers it is
/// given, reads a 16-bit version, skips one 16-bit value, and reads the checksum, flags and
/// embedded metafile size as 32-bit integers. It then seeks past that many bytes, so the reader
/// ends after the embedded metafile without parsing it.
/// </summary>
internal sealed class EmfCommentFactory {
    public static SelneNo.FileFormats.Emf.Emf.Records.EmfCommentWindowsMetaFile ReadWindowsMetaFileComment(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord source, System.IO.BinaryReader reader, SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum commentIdentifier,
        SelneNo.FileFormats.Emf.Emf.Consts.EmfEmrComment publicCommentIdentifier) {
        var comment = new SelneNo.FileFormats.Emf.Emf.Records.EmfCommentWindowsMetaFile(source);
        comment.CommentIdentifier = commentIdentifier;
        comment.PublicCommentIdentifier = publicCommentIdentifier;
        comment.Version = (SelneNo.FileFormats.Wmf.Consts.WmfMetafileVersion)reader.ReadInt16();
        reader.ReadInt16();
        comment.Checksum = reader.ReadInt32();
        comment.Flags = reader.ReadInt32();
        comment.WinMetafileSize = reader.ReadInt32();
        reader.BaseStream.Seek(comment.WinMetafileSize, System.IO.SeekOrigin.Current);
        return comment;
    }
}
