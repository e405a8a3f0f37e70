/// <summary>
/// Keeps one ushort read by ReadFields; GetValue returns it, or 0 before any read.
/// </summary>
internal sealed class UInt16Payload : ComponentBase2 {
	private ushort value;

	protected override void ReadFields() {
		SetValue(dvsi().ReadUInt16());
	}

	public ushort GetValue() {
		return value;
	}

	private void SetValue(ushort value) {
		this.value = value;
	}
}
