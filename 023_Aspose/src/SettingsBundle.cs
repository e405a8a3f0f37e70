/// <summary>
/// Extends DecodeOptions with an owner, Huffman tables, entry items and a color space mode, each
/// held in a field with a plain get/set pair and no checks.
/// </summary>
internal sealed class SettingsBundle : DecodeOptions
{
    private OwnerInfo owner;
    /// <summary>
    /// The setters keep the caller's arrays themselves, without copying.
    /// </summary>
    private HuffmanTable[] targets;
    private EntryItem[] entries;
    /// <summary>
    /// GetMode returns Auto until SetMode is called.
    /// </summary>
    private ColorSpace2 mode = ColorSpace2.Auto;

    public SettingsBundle()
    {
    }

    public OwnerInfo GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(OwnerInfo value)
    {
        this.owner = value;
    }

    internal HuffmanTable[] GetTargets()
    {
        return this.targets;
    }

    internal void SetTargets(HuffmanTable[] value)
    {
        this.targets = value;
    }

    internal EntryItem[] GetEntries()
    {
        return this.entries;
    }

    internal void SetEntries(EntryItem[] value)
    {
        this.entries = value;
    }

    internal ColorSpace2 GetMode()
    {
        return this.mode;
    }

    internal void SetMode(ColorSpace2 value)
    {
        this.mode = value;
    }
}
