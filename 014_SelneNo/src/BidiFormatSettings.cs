/// <summary>
/// Describes a named value reader identified by "HD" of kind UnicodeBidi. A registry built once in
/// the static constructor is shared by every instance, and CreateRoot returns the same entry that
/// is registered under "Valign".
/// </summary>
internal sealed class BidiFormatSettings : NamedValueReader
{
    private static Registry<ValueBase> properties;

    static BidiFormatSettings()
    {
        // The registry is built once per type, so every instance returns this one registry from
        // GetLookup.
        properties = new Registry<ValueBase>();
        properties.ceqf("Valign", ValueCatalog.StandardProperties.bvji);
        properties.ceqf("RenderEmPts", ValueCatalog.StandardProperties.bvqg);
        properties.ceqf("RenderEmPtsLandscape", ValueCatalog.StandardProperties.bvqh);
    }

    public override string GetName()
    {
        return "HD";
    }

    public override CssProperty GetKind()
    {
        return CssProperty.UnicodeBidi;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return properties;
    }
}
