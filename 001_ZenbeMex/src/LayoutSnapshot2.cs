internal sealed class LayoutSnapshot2 : ContextRef2 {
	public LayoutSnapshot2(int value) : base(value) {
	}
	public LayoutSnapshot2(ContextRef2 other) : base(other.cclv(), other.cbmg()) {
	}
	public override string ToString() {
		// The text is a looked-up label followed by ccly() formatted with a looked-up format
		// string.
		return StringTable2.Lookup(-2077926654) + ccly().ToString(StringTable2.Lookup(-2076896503));
	}
}
