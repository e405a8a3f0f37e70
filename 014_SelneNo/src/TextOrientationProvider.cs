/// <summary>
/// Defines the <see cref="TextOrientationProvider" />
/// </summary>
internal sealed class TextOrientationProvider : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    /// <summary>
    /// The table is filled once, before first use. Each name maps to its own standard property
    /// value.
    /// </summary>
    static TextOrientationProvider()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf("BeginCIDFont", ValueCatalog.StandardProperties.bvtr);
        lookup.ceqf("BeginCMap", ValueCatalog.StandardProperties.bvts);
        lookup.ceqf("BeginFont", ValueCatalog.StandardProperties.bvtt);
        lookup.ceqf("BeginFontSet", ValueCatalog.StandardProperties.bvtu);
        lookup.ceqf("BeginResource", ValueCatalog.StandardProperties.bvtv);
        lookup.ceqf("BeginMetrics", ValueCatalog.StandardProperties.bvtw);
    }

    /// <summary>
    /// Gets the name
    /// </summary>
    public override string GetName()
    {
        // This name is fixed and is the same for every instance.
        return "%%PostScript";
    }

    /// <summary>
    /// Gets the kind
    /// </summary>
    public override CssProperty GetKind()
    {
        return CssProperty.TextOrientation;
    }

    /// <summary>
    /// Gets a value indicating whether an empty value is allowed
    /// </summary>
    public override bool IsEmptyAllowed()
    {
        // An empty value is accepted for this name.
        return true;
    }

    /// <summary>
    /// Creates the root value
    /// </summary>
    public override ValueBase CreateRoot()
    {
        // The root is the same value that the "BeginCIDFont" entry maps to.
        return ValueCatalog.StandardProperties.bvtr;
    }

    /// <summary>
    /// Gets the lookup of known names
    /// </summary>
    public override Registry<ValueBase> GetLookup() => lookup;
}
