using System.IO;

/// <summary>
/// Represents metafile decoder.
/// </summary>
internal sealed class BinaryFontReader : HeaderReaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryFontReader"/> class.
    /// </summary>
    public BinaryFontReader()
    {
    }

    internal override bool ReadFromStream(ref RecordBase4 record, Stream stream)
    {
        // Replaces the caller's record with a builder that wraps it.
        FontHeaderBuilder builder = new FontHeaderBuilder(record);
        // Not disposed, so the caller's stream stays open.
        BinaryReader reader = new BinaryReader(stream);

        // Two little-endian 16-bit values; fewer than four remaining bytes throw
        // EndOfStreamException.
        builder.d(reader.ReadInt16());
        builder.v(reader.ReadInt16());
        record = builder;
        return true;
    }
}
