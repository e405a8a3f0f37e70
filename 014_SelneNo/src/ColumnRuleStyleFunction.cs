/*
 * Describes a single, non-aggregate column rule style property whose values are looked up by
 * keyword in a static map. The map is built once by the static constructor. ValueMap returns that
 * same instance to every caller, so a change made through it is seen by all instances.
 */
using System.Runtime.CompilerServices;

internal sealed class ColumnRuleStyleFunction : PropertyBase
{
    static NamedDictionary<ValueCodeBase> valueMap;
    
    static ColumnRuleStyleFunction()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        // Ten keywords, each mapped to its own value; the first entry's value, auae, is also what
        // ReturnType reports.
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.audy);
        valueMap.Set(StringTable.GetString(1522927587), CssValues.CssValueSet.audz);
        valueMap.Set(StringTable.GetString(1522927612), CssValues.CssValueSet.auea);
        valueMap.Set(StringTable.GetString(1522927511), CssValues.CssValueSet.aueb);
        valueMap.Set(StringTable.GetString(1522927574), CssValues.CssValueSet.auec);
        valueMap.Set(StringTable.GetString(1522927557), CssValues.CssValueSet.aued);
        valueMap.Set(StringTable.GetString(1522927523), CssValues.CssValueSet.auee);
        valueMap.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.auef);
        valueMap.Set(StringTable.GetString(1522927548), CssValues.CssValueSet.aueg);
    }
    
    public ColumnRuleStyleFunction()
    {
    }
    
    public override string FunctionName()
    {
        return StringTable.GetString(1522947692);
    }

    public override CssProperty2 Category()
    {
        return CssProperty2.ColumnRuleStyle;
    }

    public override bool IsAggregate()
    {
        return false;
    }

    public override ValueCodeBase ReturnType()
    {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }
}
