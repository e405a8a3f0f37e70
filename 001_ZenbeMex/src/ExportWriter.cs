/// <summary>
/// Writes the version, the optional header, the algorithm, the optional private key and the attributes.
/// </summary>
internal sealed class ExportWriter
{
    /// <summary>
    /// Header and private key may be null, and WriteElement then skips them; algorithm, attributes
    /// and version are always written.
    /// </summary>
    private readonly HeaderBlock mHeader;
    private readonly AlgorithmBlock mAlgorithm;
    private readonly PrivateKeyBlob mPrivateKey;
    private readonly AttributeSet mAttributes;
    private readonly VersionInfo mVersion;

    public ExportWriter(HeaderBlock header, AlgorithmBlock algorithm, PrivateKeyBlob privateKey, AttributeSet attributes, VersionInfo version)
    {
        mHeader = header;
        mAlgorithm = algorithm;
        mPrivateKey = privateKey;
        mAttributes = attributes;
        mVersion = version;
    }

    /// <summary>
    /// Entries go out in a fixed order: the version value, the header when present, the algorithm,
    /// the private key when present, then a bare label followed by the attribute set.
    /// </summary>
    public void WriteElement(AttributeWriter2 v)
    {
        v.Write(StringTable.GetString(1247091784), mVersion.GetVersion().GetValue());
        if (mHeader != null)
            v.Write(StringTable.GetString(1247088417), (EncodableValue) mHeader);
        v.Write(StringTable.GetString(1247211537), (EncodableValue) mAlgorithm);
        if (mPrivateKey != null)
            v.Write(StringTable.GetString(1247211533), (EncodableValue) mPrivateKey);
        v.Write(StringTable.GetString(1247090567));
        v.Write(mAttributes);
    }

    /// <summary>
    /// Sets the indent first, then wraps WriteElement in a scope and a sequence and closes them in
    /// the reverse order of opening.
    /// </summary>
    public void WriteIndented(AttributeWriter2 v, int indent)
    {
        v.SetIndent(indent);
        v.BeginScope();
        v.BeginSequence();
        WriteElement(v);
        v.EndSequence();
        v.EndScope();
    }
}
