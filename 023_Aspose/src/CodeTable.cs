using System.Drawing.Imaging;

/// <summary>
/// Holds a code table made of offsets and symbols, with its count, mode, position and size.
/// </summary>
internal sealed class CodeTable {
	private int count;

	private byte mode;

	private int[] offsets;

	private byte[] symbols;

	private long position;

	private long size;

	public CodeTable() { }

	/// <summary>
	/// Gets the position.
	/// </summary>
	public long GetPosition() {
		return position;
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	public void SetPosition(long value) {
		position = value;
	}

	/// <summary>
	/// Gets the size.
	/// </summary>
	public long GetSize() {
		return size;
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	public void SetSize(long value) {
		size = value;
	}

	/// <summary>
	/// Gets the number of entries.
	/// </summary>
	public int GetCount() {
		return count;
	}

	/// <summary>
	/// Sets the number of entries.
	/// </summary>
	public void SetCount(int value) {
		count = value;
	}

	/// <summary>
	/// Gets the mode.
	/// </summary>
	public byte GetMode() => mode;

	/// <summary>
	/// Sets the mode.
	/// </summary>
	public void SetMode(byte value) => mode = value;

	/// <summary>
	/// Gets the array of offsets.
	/// </summary>
	public int[] GetOffsets() {
		return offsets;
	}

	/// <summary>
	/// Sets the array of offsets.
	/// </summary>
	public void SetOffsets(int[] value) {
		offsets = value;
	}

	/// <summary>
	/// Gets the array of symbols.
	/// </summary>
	public byte[] GetSymbols() {
		return symbols;
	}

	/// <summary>
	/// Sets the array of symbols.
	/// </summary>
	public void SetSymbols(byte[] value) {
		symbols = value;
	}

	/// <summary>
	/// Determines the start and length of the run beginning at the specified index.
	/// </summary>
	/// <param name="hierarchy">The index of the run.</param>
	/// <param name="cursor">Outputs the offset at the index, minus one.</param>
	/// <param name="value">Outputs the distance to the next non-zero offset.</param>
	/// <remarks>
	/// Following entries whose offset is zero are skipped.
	/// </remarks>
	public void FindRun(int hierarchy, out int cursor, out int value) {
		// Skips following entries whose offset is zero. Offsets must be set and hold at least
		// Count + 1 entries, because index Count is read when every later entry is zero.
		int endpos = hierarchy + 1;
		while (endpos < GetCount() && GetOffsets()[endpos] == 0) {
			endpos++;
		}
		// With offsets {1, 0, 0, 5}, count 3 and index 0, the scan stops at 3, value is 5 - 1 = 4
		// and cursor is 0.
		value = GetOffsets()[endpos] - GetOffsets()[hierarchy];
		cursor = GetOffsets()[hierarchy] - 1;
	}
}
