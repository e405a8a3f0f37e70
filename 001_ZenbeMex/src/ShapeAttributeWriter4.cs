/*
 * Writes a node's attribute rules into a sink. A fixed set comes first, then conditional entries
 * from the node's own attributes and shared helpers, and, in one parent context, four extra
 * entries.
 */
using System;

#pragma warning disable CS1591

internal sealed class ShapeAttributeWriter4 : RuleBase
{
    protected override bool IsLegacyMode()
    {
        return false;
    }

    protected override void WriteAttributes(IStyledNode2 node, RuleSink sink)
    {
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Block));
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438551), ValueKind3.None));
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438909), ValueKind3.None));
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442285), ValueKind3.None));
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442141), ValueKind3.None));
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.None));
        // Only the presence of this attribute matters, not its value.
        if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076936620)) != null)
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076324768), ValueKind3.Inherit));
        }
        RuleBase.ApplyCommon(node, sink, true);
        ElementStyleApplier.ApplyAlignment(node, sink);
        string value = ((INode2)node).GetAttribute(StringTable2.Lookup(-2076904322));
        if (StringHelper.IsValid(value))
        {
            // The value is tried as a keyword first, then as a length; if neither parses, nothing
            // is added.
            ValueKind3 kind = ValueKind3.FromKeyword(value);
            if (kind == null)
            {
                kind = ValueKind3.FromLength(value);
            }
            if (kind != null)
            {
                sink.Add(new NamedAttribute(StringTable2.Lookup(-2076904322), kind));
            }
        }
        ElementStyleApplier.ApplyLanguage(node, sink);
        INode2 parent = ((INode2)node).Parent2();
        if (parent != null)
        {
            // A parent with one of these three names is skipped once, so the check below looks at
            // the grandparent; a second level with such a name is not skipped.
            if (parent.GetName() == StringTable2.Lookup(-2076190443) || parent.GetName() == StringTable2.Lookup(-2076432644) || parent.GetName() == StringTable2.Lookup(-2076190439))
            {
                parent = parent.Parent2();
            }
        }
        // Both the name and one attribute of the resolved ancestor must match, with the attribute
        // compared ignoring case. When they do, two Zero and two Normal entries follow.
        if (parent != null && parent.GetName() == StringTable2.Lookup(-2076873820) && string.Equals(parent.GetAttributeOrDefault(StringTable2.Lookup(-2076431800), string.Empty), StringTable2.Lookup(-2076190636), StringComparison.OrdinalIgnoreCase))
        {
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.Zero));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.Normal));
            sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.Normal));
        }
    }
}
