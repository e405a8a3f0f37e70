using System.IO;

/// <summary>
/// Reads the version numbers stored in a file header.
/// </summary>
internal sealed class FileHeaderReader : RecordParserBase
{
    /// <summary>
    /// Reads three little-endian Int32 values in order major, minor, revision; a short stream
    /// throws EndOfStreamException.
    /// </summary>
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        VersionInfo version = new VersionInfo();
        version.SetMajor(reader.ReadInt32());
        version.SetMinor(reader.ReadInt32());
        version.SetRevision(reader.ReadInt32());
        return version;
    }
}
