/*
 * Describes a CSS property to the value reader: it reports the name "vertical-align" under the
 * kind CssProperty.BoxSizing, rejects empty values, and accepts the keywords "baseline" and
 * "center" through a static registry shared by all instances.
 */
using System.Runtime.CompilerServices;

internal sealed class BoxSizingProperty : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static BoxSizingProperty()
    {
        BoxSizingProperty.lookup = new Registry<ValueBase>();
        BoxSizingProperty.lookup.ceqf("baseline", ValueCatalog.StandardProperties.bvwc);
        BoxSizingProperty.lookup.ceqf("center", ValueCatalog.StandardProperties.bvwe);
    }

    [SpecialName]
    public override string GetName()
    {
        return "vertical-align";
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.BoxSizing;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        // The initial value is the same catalog entry that the keyword "center" maps to in the
        // registry.
        return ValueCatalog.StandardProperties.bvwe;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return BoxSizingProperty.lookup;
    }
}
