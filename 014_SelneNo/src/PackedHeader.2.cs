/// <summary>
/// The packed header data.
/// </summary>
internal sealed class PackedHeader
{
    #region Fields

    private uint signature;

    private ushort versionMajor;

    private ushort versionMinor;

    private ushort versionPatch;

    private ushort versionBuild;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PackedHeader"/> class.
    /// </summary>
    /// <param name="signature">
    /// The signature.
    /// </param>
    /// <param name="versionMajor">
    /// The major version.
    /// </param>
    /// <param name="versionMinor">
    /// The minor version.
    /// </param>
    /// <param name="versionPatch">
    /// The patch version.
    /// </param>
    /// <param name="versionBuild">
    /// The build version.
    /// </param>
    internal PackedHeader(
        uint signature, 
        ushort versionMajor,
        ushort versionMinor,
        ushort versionPatch,
        ushort versionBuild)
    {
        this.signature = signature;
        this.versionMajor = versionMajor;
        this.versionMinor = versionMinor;
        this.versionPatch = versionPatch;
        this.versionBuild = versionBuild;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the signature.
    /// </summary>
    public uint GetSignature()
    {
        return this.signature;
    }

    /// <summary>
    /// Gets the major version.
    /// </summary>
    public ushort GetVersionMajor()
    {
        return this.versionMajor;
    }

    /// <summary>
    /// Gets the minor version.
    /// </summary>
    public ushort GetVersionMinor()
    {
        return this.versionMinor;
    }

    /// <summary>
    /// Gets the patch version.
    /// </summary>
    public ushort GetVersionPatch()
    {
        return this.versionPatch;
    }

    /// <summary>
    /// Gets the build version.
    /// </summary>
    public ushort GetVersionBuild()
    {
        return this.versionBuild;
    }

    #endregion
}
