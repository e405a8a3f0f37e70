/*
 * Describes a non-inherited border color property whose default falls back to the node's computed
 * Color value.
 */
using System;

internal sealed class BorderTopColorProperty : CssColorParser {
    public BorderTopColorProperty()
    {
    }
    public override String GetName()=> StringTable.GetString(1522937848);
    public override CssProperty2 GetColorKey()=> CssProperty2.BorderTopColor;
    public override Boolean IsInherited()=> false;
    public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.avax;
    public override ValueCodeBase ResolveColorDefault(StyleNode a, StyleResolver b, String c, StyleScope g, ValueCodeBase l, Int32 n)
    {
        // Null, avax or aubt resolves through the Color property's index on the same node; any
        // other value goes to the base resolver.
        return l == null || ReferenceEquals(CssValues.CssValueSet.avax, l) || ReferenceEquals(CssValues.CssValueSet.aubt, l) ? b.ComputeValue(a, c, b.GetIndexByKey(CssProperty2.Color)) : base.ResolveColorDefault(a, b, c, g, l, n);
    }
}
