using System.IO;

internal sealed class ChunkHeaderReader : RecordReaderBase
{
    /// <summary>Reads from stream.</summary>
    /// <param name="header">To write info into.</param>
    /// <param name="stream">The stream.</param>
    internal override bool ReadFrom(ref ShapeRecord5 header, Stream stream)
    {
        var evmHeader = new UShortValueHolder(header);
        var reader = new BinaryReader(stream);
        evmHeader.SetValue(reader.ReadUInt16());
        header = evmHeader;
        return true;
    }
}
