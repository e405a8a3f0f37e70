/*
 * Emits style attributes for one element node into a RuleSink. It adds five fixed attributes, then
 * one attribute whose value kind depends on the node's name, one more if a certain attribute is
 * present, and then the shared rules from RuleBase and ElementStyleApplier. A final group of four
 * is added when the parent node has a particular name and attribute value. Attributes reach the
 * sink in the order shown.
 */
using System;

internal sealed class ElementListBuilder : RuleBase
{
    public ElementListBuilder()
    {
    }
    protected override bool ShouldSkipPrefix()
    {
        return false;
    }
    /// <summary>
    /// The five attributes added first are the same for every node. Everything after them depends
    /// on the node or its parent.
    /// </summary>
    protected override void BuildAttributes(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.cjdz));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076438551), ValueKind3.cjcx));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076438909), ValueKind3.cjcx));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076442285), ValueKind3.cjcx));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076442141), ValueKind3.cjcx));
        // The name is compared with == below, which is ordinal and case-sensitive. The first match
        // wins, and a name matching none of the three adds nothing here. All three branches use
        // the same attribute name, so at most one of them is added.
        string text = node.GetName();
        if (text == StringTable2.Lookup(-2076190443))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfi));
        }
        else if (text == StringTable2.Lookup(-2076432644))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfh));
        }
        else if (text == StringTable2.Lookup(-2076190439))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfj));
        }
        // Only presence is tested: any non-null value, including an empty one, adds the attribute.
        if (node.GetAttribute(StringTable2.Lookup(-2076936620)) != null)
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076324768), ValueKind3.cjgf));
        }
        // The shared RuleBase step and both ElementStyleApplier steps run for every node, after
        // the node-specific attributes above.
        RuleBase.cbqd(node, sink, true);
        ElementStyleApplier.ApplyAlignment(node, sink);
        ElementStyleApplier.ApplyLanguage(node, sink);
        INode2 parent = node.Parent2();
        // A parent that lacks the attribute is treated as having string.Empty. The value test
        // ignores case, unlike the ordinal name tests. A null parent, such as at the root, skips
        // the whole group.
        if (parent != null && parent.GetName() == StringTable2.Lookup(-2076873820) && string.Equals(parent.GetAttributeOrDefault(StringTable2.Lookup(-2076431800), string.Empty), StringTable2.Lookup(-2076355088), StringComparison.OrdinalIgnoreCase))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.cjdc));
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.cjdc));
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.cjhp));
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.cjhp));
        }
    }
}
