using SelneNo;

/// <summary>
///     A block that holds raw data.
/// </summary>
[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class RawBlock : ImageHeaderBase
{
    #region Fields

    /// <summary>
    /// The block signature.
    /// </summary>
    [Serialized]
    private readonly int signature;

    /// <summary>
    /// The block version.
    /// </summary>
    [Serialized]
    private readonly int version;

    /// <summary>
    /// The data.
    /// </summary>
    [Serialized]
    private byte[] _data;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RawBlock"/> class.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="version">The version.</param>
    [DefaultConstructor]
    public RawBlock(int signature, int version)
    {
        this.signature = signature;
        this.version = version;
        this.ClassifyKind(version);
    }
    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets the data.
    /// </summary>
    public byte[] GetData()
    {
        return this._data;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public void SetData(byte[] data)
    {
        this._data = data;
    }

    public override int GetSignature()
    {
        return this.signature;
    }

    public override int GetVersion()
    {
        return this.version;
    }

    public override int GetFlags()
    {
        int size = 0;
        if (this._data != null)
        {
            size += this._data.Length;
        }

        return size;
    }

    public override int GetReserved()
    {
        return 0;
    }

    /// <summary>
    /// Writes the header and the data.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="fileVersion">The file version.</param>
    public override void ReadFields(StreamContainer streamContainer, int fileVersion)
    {
        if (this.IsDirectKind())
        {
            this.WriteTaggedHeader(streamContainer, fileVersion);
        }
        else
        {
            this.WriteSignature(streamContainer);
        }

        streamContainer.Write(this._data);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes the header with the tag that matches the file version.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="fileVersion">The file version.</param>
    private void WriteTaggedHeader(StreamContainer streamContainer, int fileVersion)
    {
        int tag = fileVersion == 2 ? 943863348 : 943868237;
        this.WriteHeader(streamContainer, tag);
    }

    #endregion
}
