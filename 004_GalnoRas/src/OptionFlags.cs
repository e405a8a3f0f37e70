/// <summary>
/// Bundles a layout source with three caller-supplied flags and one derived flag, all fixed at
/// construction and exposed through read-only accessors.
/// </summary>
internal sealed class OptionFlags
{
    private readonly LayoutState source;
    private readonly bool isSigned;
    private readonly bool isEncrypted;
    private readonly bool isCompressed;
    private readonly bool hasLargeValues;

    public OptionFlags(
        LayoutState source,
        bool isSigned,
        bool isEncrypted,
        bool isCompressed)
    {
        this.isSigned = isSigned;
        this.isCompressed = isCompressed;
        this.isEncrypted = isEncrypted;
        this.source = source;
        // Set when either the left or the right side reports a nonzero caxi value; it is computed
        // once here, and source must not be null.
        this.hasLargeValues = this.source.Left().caxi() != 0 || this.source.Right().caxi() != 0;
    }

    internal LayoutState Source()
    {
        return this.source;
    }

    internal bool IsSigned()
    {
        return this.isSigned; 
    }

    internal bool IsEncrypted()
    {
        return this.isEncrypted;
    }

    internal bool IsCompressed()
    {
        return this.isCompressed;
    }

    internal bool HasLargeValues()
    {
        return this.hasLargeValues;
    }

}
