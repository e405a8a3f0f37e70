/*
 * Describes a single, non-aggregate column rule color property whose return type is the avax
 * value, and resolves a default from the element's color.
 */
using System.Runtime.CompilerServices;

internal sealed class ColumnRuleColorFunction : CssColorParser
{
    public ColumnRuleColorFunction()
    {
    }
    
    public override string FunctionName()
    {
        return StringTable.GetString(1522947994);
    }

    public override CssProperty2 Category()
    {
        return CssProperty2.ColumnRuleColor;
    }

    public override bool IsAggregate()
    {
        return false;
    }

    public override ValueCodeBase ReturnType()
    {
        return CssValues.CssValueSet.avax;
    }
    
    public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase value, int index)
    {
        // A null value or the avax value itself is replaced by the computed Color property of the
        // same node; any other value goes to the base resolver unchanged.
        if (value == null || object.ReferenceEquals(CssValues.CssValueSet.avax, value))
        {
            return resolver.ComputeValue(node, propertyName, resolver.GetIndexByKey(CssProperty2.Color));
        }
        return base.ResolveColorDefault(node, resolver, propertyName, scope, value, index);
    }
}
