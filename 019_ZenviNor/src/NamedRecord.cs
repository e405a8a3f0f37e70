/// <summary>
/// Segment that holds a text label.
/// </summary>
[StringValue]
internal sealed class NamedRecord : ContainerSegment {
	private string label;

	public NamedRecord(CadName name, string label) : base(name) {
		this.label = label;
	}

	/// <summary>
	/// The same constant is written as the big-endian tag in WriteContent, so the two must change
	/// together.
	/// </summary>
	public override int GetPayloadSize() {
		return 1413830740;
	}

	/// <summary>
	/// Gets the label.
	/// </summary>
	public string GetLabel() {
		return this.label;
	}

	/// <summary>
	/// Sets the label.
	/// </summary>
	public void SetLabel(string value) {
		this.label = value;
	}

	public override int GetRecordCount() {
		// Base size plus the measured label. This must match what WriteLengthPrefixedUnicode
		// emits, or readers will misplace later segments.
		int size = this.GetSize() + PsdStreamHelper.MeasureUnicodeString(this.GetLabel());
		return size;
	}

	protected override void WriteContent(ZenviNor.StreamContainer writer) {
		writer.Write(BigEndianConverter.Int32ToBigEndianBytes(1413830740));
		PsdStreamHelper.WriteLengthPrefixedUnicode(writer, this.GetLabel());
	}
}
