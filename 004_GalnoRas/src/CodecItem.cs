using GalnoRas.Metadata.Formats.Video;

/// <summary>
/// Class to store info about codec
/// </summary>
internal sealed class CodecItem
{
    /// <summary>
    /// Codec type
    /// </summary>
    TelraraCodecType codecType;
    string title;
    string author;
    string copyright;

    /// <summary>
    /// Gets the codec type.
    /// </summary>
    public TelraraCodecType CodecType()
    {
        return codecType;
    }

    private void SetCodecType(TelraraCodecType value)
    {
        codecType = value;
    }

    public string Title()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }

    public string Author()
    {
        return author;
    }

    private void SetAuthor(string value)
    {
        author = value;
    }

    public string Copyright()
    {
        return copyright;
    }

    private void SetCopyright(string value)
    {
        copyright = value;
    }

    /// <summary>
    /// Loads from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>Media codec data stored in this class</returns>
    public static CodecItem FromRecord(BinaryStreamReader reader)
    {
        CodecItem codecInfo = new CodecItem();
        // Fields are read in record order: a 16-bit type, two Unicode strings, then a short
        // string. Reordering these reads would shift every later field.
        codecInfo.SetCodecType((TelraraCodecType)reader.ReadUInt16());
        codecInfo.SetTitle(reader.ReadUnicodeString());
        codecInfo.SetAuthor(reader.ReadUnicodeString());
        codecInfo.SetCopyright(reader.ReadShortString());
        return codecInfo;
    }
}
