/// <summary>
/// Reads the background-repeat property and rejects empty values. Its root value is
/// ValueCatalog.StandardProperties.bvkd. A shared static Registry, filled once through ceqf in the
/// static constructor, maps the keywords initial, inherit, left and right to catalog values, and
/// initial maps to the same bvkd as the root.
/// </summary>
internal sealed class BackgroundRepeatProperty : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static BackgroundRepeatProperty()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf("initial", ValueCatalog.StandardProperties.bvkd);
        lookup.ceqf("inherit", ValueCatalog.StandardProperties.bvmy);
        lookup.ceqf("left", ValueCatalog.StandardProperties.bvmz);
        lookup.ceqf("right", ValueCatalog.StandardProperties.bvna);
    }

    public override string GetName()
    {
        return "background-repeat";
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BackgroundRepeat;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvkd;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
