/// <summary>Parameters of the decoding image.</summary>
internal sealed class BuildSettings : DecodeOptions3
{
    private JobContext context;

    /// <summary>
    /// SetTargets stores the caller's array reference without copying it, so later changes to its
    /// elements show through GetTargets.
    /// </summary>
    private HuffmanTable3[] targets;

    /// <summary>
    /// Like targets, SetItems stores the caller's array as it is and GetItems returns that same
    /// instance.
    /// </summary>
    private ItemInfo2[] items;

    /// <summary>
    /// Starts as ResolutionMode.Auto, so GetMode returns Auto until SetMode is called; context,
    /// targets and items start as null.
    /// </summary>
    private ResolutionMode mode = ResolutionMode.Auto;

    public BuildSettings()
    {
    }

    public JobContext GetContext()
    {
        return context;
    }

    public void SetContext(JobContext value)
    {
        context = value;
    }

    /// <summary>Gets table of Huffman tables.</summary>
    internal HuffmanTable3[] GetTargets()
    {
        return targets;
    }

    /// <summary>Sets table of Huffman tables.</summary>
    /// <param name="value">Table of Huffman tables.</param>
    internal void SetTargets(HuffmanTable3[] value)
    {
        targets = value;
    }

    internal ItemInfo2[] GetItems()
    {
        return items;
    }

    internal void SetItems(ItemInfo2[] value)
    {
        items = value;
    }

    internal ResolutionMode GetMode()
    {
        return mode;
    }

    internal void SetMode(ResolutionMode value)
    {
        mode = value;
    }
}
