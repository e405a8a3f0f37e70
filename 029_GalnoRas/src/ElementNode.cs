/// <summary>
/// LabeledEntry whose primary and secondary names are fixed string-table entries; construction
/// passes straight to the base.
/// </summary>
internal sealed class ElementNode : LabeledEntry {
	internal ElementNode(StringSlice slice, LayoutNode2 node, string text) : base(slice, node, text) {
	}

	internal override string GetPrimaryName() {
		return StringTable.Lookup(678623926);
	}

	internal override string GetSecondaryName() {
		return StringTable.Lookup(678623878);
	}
}
