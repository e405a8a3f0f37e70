/// <summary>
/// Describes where a package comes from, together with a byte array. The source is either a
/// ContentItem2 stream, or a CertificateChain2 location with CipherBase4 options; the location is
/// given directly or built from a file name. The stream constructor leaves the location, name and
/// options null, and the other two leave the stream null, so exactly one of GetStream and
/// GetLocation is non-null. The byte array passes through ByteArrayHelper.achy both when stored and
/// when returned. ToString lists either the options and name or the stream, followed by the wrapped
/// data.
/// </summary>
internal sealed class PackageSource
{
    private readonly CipherBase4 mOptions;
    private readonly string mSourceName;
    private readonly CertificateChain2 mLocation;
    private readonly ContentItem2 mStream;

    private byte[] mData;
    private CollectionPair mWrappedData;

    public PackageSource(ContentItem2 stream, byte[] signature)
    {
        if (stream == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077794299));

        this.mStream = stream;

        this.mOptions = null;
        this.mSourceName = null;
        this.mLocation = null;

        SetData(signature);
    }

    public PackageSource(CertificateChain2 dataFolder, CipherBase4 options, byte[] signature)
    {
        // The checks run in order, so a null dataFolder is reported even when options is null as
        // well.
        if (dataFolder == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077794254));
        if (options == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077794257));

        this.mStream = null;

        this.mLocation = dataFolder;
        // The source name is the location's ToString() result, not a separate argument.
        this.mSourceName = dataFolder.ToString();
        this.mOptions = options;

        SetData(signature);
    }

    public PackageSource(string fileName, CipherBase4 options, byte[] signature)
    {
        if (fileName == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077794268));
        if (options == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077794223));
        // An empty file name is rejected only after both null checks pass, and it raises
        // ArgumentException rather than ArgumentNullException.
        if (fileName.Length == 0)
            throw new System.ArgumentException(StringTable2.Lookup(-2077794226));

        this.mLocation = new CertificateChain2(fileName);
        this.mOptions = options;
        this.mSourceName = fileName;
        this.mStream = null;

        SetData(signature);
    }

    public ContentItem2 GetStream()
    {
        return mStream;
    }

    public CertificateChain2 GetLocation()
    {
        return mLocation;
    }

    public string GetSourceName()
    {
        return mSourceName;
    }

    public CipherBase4 GetOptions()
    {
        return mOptions;
    }

    /// <summary>
    /// The constructors call this last, after the other fields are set, and it is the only place
    /// mData and mWrappedData are assigned.
    /// </summary>
    private void SetData(byte[] signature)
    {
        this.mData = ByteArrayHelper.achy(signature);
        // Wraps the stored copy, not the caller's array.
        this.mWrappedData = CollectionPair.WrapObject(this.mData);
    }

    public byte[] GetData()
    {
        // The stored array goes through the same achy call that SetData uses before it reaches the
        // caller.
        return ByteArrayHelper.achy(mData);
    }

    /// <summary>
    /// Returns a string that describes this source.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        builder.AppendLine(StringTable2.Lookup(-2076716280));

        // mOptions is non-null exactly for the folder and file constructors, which both reject
        // null options. This branch therefore prints the location form, and stream-built sources
        // print the stream instead.
        if (this.mOptions != null)
        {
            builder.Append(StringTable2.Lookup(-2077794202)).Append(this.mOptions).AppendLine();
            builder.Append(StringTable2.Lookup(-2077794170)).Append(this.mSourceName).AppendLine();
        }
        else
        {
            builder.Append(StringTable2.Lookup(-2077794139)).Append(this.GetStream()).AppendLine();
        }

        // This depends only on what CollectionPair.WrapObject returned in SetData.
        if (this.mWrappedData != null)
        {
            builder.Append(StringTable2.Lookup(-2077794109)).Append(this.mWrappedData).AppendLine();
        }

        return builder.ToString();
    }
}
