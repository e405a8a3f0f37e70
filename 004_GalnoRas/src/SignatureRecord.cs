/// <summary>
/// Signature.
/// </summary>
internal sealed class SignatureRecord
{
    private uint version;

    private uint flags;

    private uint length;

    private byte[] content;

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public uint GetVersion() => version;
    
    private void SetVersion (uint value) => version = value;
    
    /// <summary>
    /// Gets the flags.
    /// </summary>
    public uint GetFlags() => flags;
    
    private void SetFlags (uint value) => flags = value;
    
    /// <summary>
    /// Gets the length.
    /// </summary>
    public uint GetLength() => length;
    
    private void SetLength (uint value) => length = value;
    
    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <returns>The data.</returns>
    public byte[] GetContent() => content;
    
    private void SetContent (byte[] value) => content = value;
    
    /// <summary>
    /// Loads CMS structure into memory.
    /// </summary>
    /// <returns>CMS structure.</returns>
    public GalnoRas.Metadata.Standards.Pkcs.Cms LoadCms()
    {
        // When parsing yields null, an empty Cms still receives the raw bytes, so the caller
        // always gets a non-null object.
        var cms = CmsParser.ParseCms(GetContent());
        if (cms is null)
        {
            cms = new GalnoRas.Metadata.Standards.Pkcs.Cms();
        }
        // Load CMS data.
        cms.SetCertificateRawData(GetContent());
        return cms;
    }

    /// <summary>
    /// Reads the specified stream.
    /// </summary>
    /// <param name="reader">The stream.</param>
    /// <returns>Signature record.</returns>
    /// <exception cref="GalnoRas.Metadata.Exceptions.InvalidFormatException">Corrupted digital signature record</exception>
    internal static SignatureRecord ReadRecord (TrueTypeReader reader)
    {
        // Reads a 12-byte header of three UInt32 values: version, flags and length. Only version 1
        // is accepted; anything else throws. The content bytes are not read here, and ReadContent
        // must follow.
        uint version = reader.ReadUInt32 ();
        if (version != 1)
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException(@"Corrupted digital signature record");
        }
        
        var record = new SignatureRecord ();
        record.SetVersion (version);
        record.SetFlags (reader.ReadUInt32 ());
        record.SetLength (reader.ReadUInt32 ());
        
        return record;
    }
    
    /// <summary>
    /// Reads the specified stream.
    /// </summary>
    /// <param name="streamLength">Length of the stream.</param>
    /// <param name="stream">The stream.</param>
    internal void ReadContent (long streamLength, TrueTypeReader stream)
    {
        // A UInt32 size sits at streamLength + length + 4, and the bytes follow 4 bytes later. For
        // example, with streamLength 1000 and length 200, the size is at 1204 and the data starts
        // at 1208.
        stream.SetPosition(streamLength + GetLength() + 4);
        uint size = stream.ReadUInt32();
        byte[] data = stream.ReadBytesAt(streamLength + GetLength() + 8, size);
        SetContent (data);
    }
}
