/// <summary>
/// Matches three named properties and combines their string values into a CompositeSetting; an
/// absent property gives null in its slot instead of failing.
/// </summary>
internal sealed class TripleFieldCodec : CompositeMatcher {
	private ColumnSpec[] descriptors;

	internal TripleFieldCodec() : base(StringTable2.Lookup(-2076429552), true) {
	}

	protected override EvalResult BuildResult(PropertyBag5 properties) {
		PropertyItem2 first = properties[StringTable2.Lookup(-2076429561)];
		PropertyItem2 second = properties[StringTable2.Lookup(-2076430143)];
		PropertyItem2 third = properties[StringTable2.Lookup(-2076430102)];
		return new CompositeSetting(first != null ? first.GetValue().AsString() : null, second != null ? second.GetValue().AsString() : null, third != null ? third.GetValue().AsString() : null);
	}

	protected override ColumnSpec[] GetDescriptors() {
		// The three ColumnSpecs are built on the first call and reused afterwards, and they use
		// the same keys that BuildResult reads.
		if (descriptors == null) {
			descriptors = new ColumnSpec[] { new ColumnSpec(StringTable2.Lookup(-2076429561), false), new ColumnSpec(StringTable2.Lookup(-2076430143), false), new ColumnSpec(StringTable2.Lookup(-2076430102), false) };
		}
		return descriptors;
	}
}
