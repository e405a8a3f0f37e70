/// <summary>
/// The header reader.
/// </summary>
internal sealed class HeaderReader
{
    /// <summary>
    /// The major version.
    /// </summary>
    private uint major;

    /// <summary>
    /// The minor version.
    /// </summary>
    private uint minor;

    /// <summary>
    /// The revision.
    /// </summary>
    private uint revision;

    /// <summary>
    /// The read.
    /// </summary>
    /// <param name="reader">
    /// The reader.
    /// </param>
    internal void ReadHeader(DataReader reader)
    {
        // The first 6 bytes are skipped unread, before the record header.
        reader.ReadBytes(6);
        var header = new RecordHeader4();
        header.ReadFrom(reader);
        // This is the position just after the record header. It is passed, with the header's
        // length, to MovePositionReaderDesc once the version fields are read.
        var sp = (int)reader.BaseStream.Position;
        // One UInt32 is read and discarded, and then SkipBytes runs, before the version values.
        reader.ReadUInt32();
        reader.SkipBytes();
        // Major, minor and revision follow as three consecutive UInt32 values, read in this order.
        this.major = reader.ReadUInt32();
        this.minor = reader.ReadUInt32();
        this.revision = reader.ReadUInt32();
        reader.MovePositionReaderDesc((int)header.GetLength(), sp);
    }

    /// <summary>
    /// Gets the major version.
    /// </summary>
    /// <returns>
    /// The UInt32. Major version.
    /// </returns>
    internal uint Major()
    {
        return this.major;
    }

    /// <summary>
    /// Gets the minor version.
    /// </summary>
    /// <returns>
    /// The UInt32. Minor version.
    /// </returns>
    internal uint Minor()
    {
        return this.minor;
    }

    /// <summary>
    /// Gets the revision.
    /// </summary>
    /// <returns>
    /// The UInt32. Revision.
    /// </returns>
    internal uint Revision()
    {
        return this.revision;
    }
}
