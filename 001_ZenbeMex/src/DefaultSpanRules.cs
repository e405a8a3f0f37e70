/*
 * Adds one fixed pair of named attributes to a node's style rules, but only when the node carries
 * one particular attribute. Nodes without that attribute get no properties from this rule.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class DefaultSpanRules : RuleBase
{
    public DefaultSpanRules()
    {
    }

    /// <summary>
    /// Built once and shared, so every matching node passes the same bag instance to its sink.
    /// </summary>
    private static readonly PropertyBag5 gDefaultProperties = new PropertyBag5(new PropertyItem2[]
    {
        new NamedAttribute(StringTable2.Lookup(-2076442353), (ValueKind3)ValueKind3.Normal),
        new NamedAttribute(StringTable2.Lookup(-2076442315), (ValueKind3)ValueKind3.Inherit)
    });

    protected override void ApplyRules(IStyledNode2 node, RuleSink sink)
    {
        // Only presence is tested: any non-null result triggers the properties, whatever its
        // content.
        if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076873805)) != null)
            sink.AddProperties((IEnumerable<PropertyItem2>)gDefaultProperties);
    }
}
