/*<summary>*/
/// Represents a zip archive content
/*</summary>*/
internal sealed class EmbeddedDataReader : MetafilePlayer
{
    private byte[] m_comment;

    /// <summary>
    /// Returns true for local file and central directory headers, and false for anything else. The
    /// end-of-central-directory record is the only case that fills m_comment before returning
    /// false.
    /// </summary>
    protected override bool DispatchRecord()
    {
        switch (GetRecordParser().ReadIdentifier())
        {
            case ContainerKind.LocalFileHeader:
            case ContainerKind.CentralDirectoryHeader:
                return true;
            case ContainerKind.EndOfCentralDirectory:
                GetRecordReader().BaseStream.Position += 0x16;

                // Whatever the record holds beyond the fixed 0x16 bytes is read as the comment, so
                // a size of 0x20 gives a 10-byte comment.
                var commentLength = GetRecordParser().GetEndOfCentralDirectorySize() - 0x16;
                m_comment = ImageDecoder.ReadBytes(GetRecordReader(), commentLength);

                return false;
            default:
                return false;
        }
    }

    /*<summary>*/
    /// Gets archive comment
    /*</summary>*/
    internal byte[] GetBytes()
    {
        // m_comment is assigned only in DispatchRecord, so it stays null unless an
        // end-of-central-directory record is dispatched.
        Load(false);
        return m_comment;
    }
}
