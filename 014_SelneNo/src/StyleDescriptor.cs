/*
 * Describes one CSS property for the style resolver. It gives the property's keyword from
 * StringTable, ties it to PaddingRight, allows no children and defaults to zero. ResolveType first
 * uses the base resolution, then rejects negative values.
 */
using Aspose.Css;

internal sealed class StyleDescriptor : AbstractTypeResolver
{
    public StyleDescriptor() { }

    public override string Keyword()
    {
        return StringTable.GetString(1522936748);
    }

    public override CssProperty2 Alignment()
    {
        return CssProperty2.PaddingRight;
    }

    public override bool AllowsChildren()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Zero;
    }

    public override ValueCodeBase ResolveType(INodeTree tree, StyleResolver resolver)
    {
        ValueCodeBase value = base.ResolveType(tree, resolver);
        var colorData = value as ColorData;
        if (colorData != null)
        {
            // Only IndexedValue2 and NumericValue results are checked, in their own unit. A
            // negative value throws the error built from its serialized form, and any other result
            // passes through unchanged.
            if ((colorData is IndexedValue2 || colorData is NumericValue) && colorData.GetValue(colorData.GetUnit()) < 0)
            {
                throw ErrorFactory.InvalidValue(colorData.Serialize());
            }
        }
        return value;
    }
}
