/*
 * Adds a list-valued attribute to the sink for every node. It adds a flag attribute only when a
 * node attribute matches a fixed string, ignoring case; a missing attribute is read as empty.
 */
using System;

internal sealed class ConditionalFlagWriter : RuleBase {
	protected override void WriteFlags(IStyledNode2 node, RuleSink sink) {
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.ListValue)));
		if (string.Equals(((INode2)node).GetAttributeOrDefault(StringTable2.Lookup(-2076316681), string.Empty), StringTable2.Lookup(-2076767933), StringComparison.OrdinalIgnoreCase))
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.FlagValue));
	}
}
