/// <summary>
/// Major and minor version numbers.
/// </summary>
internal sealed class VersionInfo
{
    /// <summary>
    /// The major number.
    /// </summary>
    private ushort majorField;

    /// <summary>
    /// The minor number.
    /// </summary>
    private ushort minorField;

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionInfo"/> class.
    /// </summary>
    /// <param name="major">The major number.</param>
    /// <param name="minor">The minor number.</param>
    internal VersionInfo(ushort major, ushort minor)
    {
        // Stored as is; both parts are fixed after construction.
        this.majorField = major;
        this.minorField = minor;
    }

    /// <summary>
    /// Gets the major number.
    /// </summary>
    /// <returns>The system.uint16.</returns>
    public ushort GetMajor()
    {
        return this.majorField;
    }

    /// <summary>
    /// Gets the minor number.
    /// </summary>
    /// <returns>The system.uint16.</returns>
    public ushort GetMinor()
    {
        return this.minorField;
    }
}
