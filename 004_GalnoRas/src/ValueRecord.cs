/// <summary>
/// Holds four integers of different widths and a read-only list of SequenceState items, all set by
/// the constructor. The setters are private and called only from the constructor, so the fields
/// cannot be reassigned afterward. The getters return the fields as stored.
/// </summary>
internal sealed class ValueRecord {
	private uint uintValue;
	private int intValue;
	private ushort ushortValue;
	private ulong ulongValue;
	private GalnoRas.Metadata.Common.IReadOnlyList<SequenceState> items;

	/// <summary>
	/// Takes the concrete ReadOnlyList but stores it through the IReadOnlyList field and getter.
	/// </summary>
	public ValueRecord(uint uintValue, int intValue, ushort ushortValue, ulong ulongValue, GalnoRas.Metadata.Common.ReadOnlyList<SequenceState> items) {
		SetUIntValue(uintValue);
		SetIntValue(intValue);
		SetUShortValue(ushortValue);
		SetULongValue(ulongValue);
		SetItems(items);
	}

	public uint GetUIntValue() {
		return uintValue;
	}

	private void SetUIntValue(uint value) {
		uintValue = value;
	}

	public int GetIntValue() {
		return intValue;
	}

	private void SetIntValue(int value) {
		intValue = value;
	}

	public ushort GetUShortValue() {
		return ushortValue;
	}

	private void SetUShortValue(ushort value) {
		ushortValue = value;
	}

	public ulong GetULongValue() {
		return ulongValue;
	}

	private void SetULongValue(ulong value) {
		ulongValue = value;
	}

	public GalnoRas.Metadata.Common.IReadOnlyList<SequenceState> GetItems() {
		return items;
	}

	private void SetItems(GalnoRas.Metadata.Common.IReadOnlyList<SequenceState> value) {
		items = value;
	}
}
