/*
 * Defines a non-inherited style property whose name comes from the string table, with aubf as its
 * default and BorderTopWidth as its paired width property. Its three keywords sit in one static
 * table that GetEntries hands to every caller. ResolveComputedValue first asks the resolver for
 * the node's computed BorderTopStyle, and that result can replace the incoming value before the
 * base resolution runs.
 */
using System.Runtime.CompilerServices;

internal sealed class BorderTopStyleProperty : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static BorderTopStyleProperty()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522927503), CssValues.CssValueSet.aube);
        entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.aubf);
        entries.Set(StringTable.GetString(1522927515), CssValues.CssValueSet.aubg);
    }

    [SpecialName]
    public override string GetPropertyName()
    {
        return StringTable.GetString(1522937380);
    }

    [SpecialName]
    public override CssProperty2 GetWidthProperty()
    {
        return CssProperty2.BorderTopWidth;
    }

    [SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aubf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    public override ValueCodeBase ResolveComputedValue(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
    {
        // The lookup uses the same node and name, with the slot index the resolver maps
        // BorderTopStyle to.
        ValueCodeBase style = resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.BorderTopStyle));
        // Either auae or audy as that result overrides the incoming value and yields atzc.
        if (object.ReferenceEquals(CssValues.CssValueSet.auae, style) || object.ReferenceEquals(CssValues.CssValueSet.audy, style))
        {
            return CssValues.CssValueSet.atzc;
        }

        if (object.ReferenceEquals(value, CssValues.CssValueSet.aubt))
        {
            return CssValues.CssValueSet.aubf;
        }

        return base.ResolveComputedValue(node, resolver, name, scope, value, index);
    }
}
