/// <summary>
/// Behavior anchored to the top.
/// </summary>
internal sealed class TopAnchorBehavior : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static TopAnchorBehavior()
    {
        // Built once by the static constructor and shared by every instance. GetKnownTypes hands
        // out this same registry.
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
    }

    /// <summary>
    /// Gets the name of the behavior.
    /// </summary>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312694361);
    }

    /// <summary>
    /// Gets the property the behavior is anchored to.
    /// </summary>
    public override CssProperty GetAnchor()
    {
        return CssProperty.Top;
    }

    /// <summary>
    /// Gets a flag indicating whether the anchor is fixed.
    /// </summary>
    public override bool IsAnchorFixed()
    {
        return false;
    }

    /// <summary>
    /// Gets the default item.
    /// </summary>
    public override ValueBase GetDefaultItem()
    {
        // The default is the same entry registered in knownTypes.
        return ValueCatalog.StandardProperties.bvjg;
    }

    /// <summary>
    /// Gets the known types.
    /// </summary>
    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
