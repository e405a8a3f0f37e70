/*
 * Defines the non-inherited column-rule-color property, whose default is the catalog value bwjz
 * and which resolves that default through the Color property rather than through the base colour
 * handling.
 */
using System.Runtime.CompilerServices;

internal sealed class ColumnRuleColorProperty : ColorSpecBase
{
    [SpecialName]
    public override string GetName()
    {
        return "column-rule-color";
    }

    [SpecialName]
    public override CssProperty GetKey()
    {
        return CssProperty.ColumnRuleColor;
    }

    [SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bwjz;
    }

    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase value, int index)
    {
        // The default is matched by reference, not by equality; a null or default value is
        // resolved with cshh, using the context's cshl result for CssProperty.Color.
        if (value == null || (object)ValueCatalog.StandardProperties.bwjz == (object)value)
        {
            return context.cshh(container, name, context.cshl(CssProperty.Color));
        }
        return base.ResolveValue(container, context, name, table, value, index);
    }
}
