/// <summary>
/// Mutable holder for two uint offsets, two RecordState arrays and a loaded flag. Each field has a
/// paired getter and setter with no checks, and arrays are stored and returned by reference, so any
/// holder of an array sees later changes.
/// </summary>
internal sealed class TileGroup {
	private uint firstOffset;
	private uint secondOffset;
	private RecordState[] primaryItems;
	private RecordState[] secondaryItems;
	private bool isLoaded;

	public uint FirstOffset() {
		return firstOffset;
	}

	public void FirstOffset(uint value) {
		firstOffset = value;
	}

	public uint SecondOffset() {
		return secondOffset;
	}

	public void SecondOffset(uint value) {
		secondOffset = value;
	}

	public RecordState[] PrimaryItems() {
		return primaryItems;
	}

	public void PrimaryItems(RecordState[] value) {
		primaryItems = value;
	}

	public RecordState[] SecondaryItems() {
		return secondaryItems;
	}

	public void SecondaryItems(RecordState[] value) {
		secondaryItems = value;
	}

	public bool IsLoaded() {
		return isLoaded;
	}

	public void IsLoaded(bool value) {
		isLoaded = value;
	}
}
