/// <summary>
/// Format that reports a fixed kind.
/// </summary>
internal sealed class DefaultKindProvider : BaseFormat
{
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    public DefaultKindProvider()
    {
    }

    /// <summary>
    /// The kind is always Metafile, whatever data the format holds.
    /// </summary>
    internal override FormatKind Kind
    {
        get { return FormatKind.Metafile; }
    }
}
