/// <summary>
/// Supplies a fixed rule: each aapk call hands the sink one static PropertyBag5 of three named
/// attributes, the second of which holds a SeparatedList of cjja values.
/// </summary>
internal sealed class DefaultEntryProvider : RuleBase {
	public DefaultEntryProvider() {
	}

	private static readonly PropertyBag5 entries = new PropertyBag5(new PropertyItem2[] { new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc), new NamedAttribute(StringTable2.Lookup(-2076939887), new SeparatedList(ValueKind3.cjja)), new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.cjgx) });

	protected override void aapk(IStyledNode2 node, RuleSink sink) {
		sink.afsk(entries);
	}
}
