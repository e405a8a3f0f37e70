/// <summary>
/// Holds an integer array set by SetValues and, when its content is written, hands that same
/// reference (possibly null) to ElementWriter2.ayfz.
/// </summary>
internal sealed class IndexedTransformItem : ElementBase3 {
	private int[] values;

	public IndexedTransformItem(ExportContext6 context)
		: base(context) {
	}

	protected override void WriteContent(ElementWriter2 writer) {
		writer.ayfz(GetValues());
	}

	public int[] GetValues() {
		return values;
	}

	public void SetValues(int[] newValues) {
		values = newValues;
	}
}
