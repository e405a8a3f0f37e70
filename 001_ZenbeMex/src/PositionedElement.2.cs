/// <summary>
/// Stores a PointF that LoadPosition reads from the record stream and exposes it only through
/// GetPosition.
/// </summary>
internal sealed class PositionedElement : RecordBase3 {
	private System.Drawing.PointF position;

	public PositionedElement() {
	}

	protected override void LoadPosition() {
		SetPosition(GetStream().ReadPointF());
	}

	public System.Drawing.PointF GetPosition() {
		return position;
	}

	private void SetPosition(System.Drawing.PointF value) {
		position = value;
	}
}
