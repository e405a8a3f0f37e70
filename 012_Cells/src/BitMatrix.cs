using System;
using System.Text;

/// <summary>
/// Represents a matrix of boolean values stored as rows of bits.
/// </summary>
internal sealed class BitMatrix : IReaderSource {
	/// <summary>
	/// A row may be null; the readers below treat a null row as absent, while cell access on a null
	/// row throws.
	/// </summary>
	readonly BitArrayBase[] displayCells;

	/// <summary>
	/// Creates a new BitMatrix from the specified rows.
	/// </summary>
	/// <param name="displays">The rows of bits.</param>
	public BitMatrix(BitArrayBase[] displays) {
		// The array is kept as given, not copied, so changes by the caller show through this
		// matrix.
		displayCells = displays;
	}

	/// <summary>
	/// Creates a new BitMatrix from the specified boolean rows.
	/// </summary>
	/// <param name="displays">The rows of booleans.</param>
	public BitMatrix(bool[][] displays) {
		displayCells = new BitArrayBase[displays.Length];
		for (int i = 0; i < displays.Length; i++) {
			// Null boolean rows stay null here rather than becoming empty rows.
			if (displays[i] != null) {
				displayCells[i] = BitArrayBase.FromArray(displays[i]);
			}
		}
	}

	internal BitArrayBase[] GetBits() {
		return displayCells;
	}

	/// <summary>
	/// Gets the number of rows.
	/// </summary>
	public int GetCount() {
		return displayCells.Length;
	}

	/// <summary>
	/// Gets the maximum length of all rows.
	/// </summary>
	public int GetPosition() {
		// Null rows are skipped, so an empty or all-null matrix yields 0.
		int maxheight = 0;
		foreach (BitArrayBase item in displayCells) {
			if (item != null && item.GetLength() > maxheight) {
				maxheight = item.GetLength();
			}
		}
		return maxheight;
	}

	/// <summary>
	/// Returns the length of the specified row.
	/// </summary>
	/// <param name="rowview">Zero-based row index.</param>
	/// <returns>The length of the row, or 0 if the row is missing.</returns>
	public int SetCount(int rowview) {
		if (displayCells[rowview] == null) {
			return 0;
		}

		return this.displayCells[rowview].GetLength();
	}

	/// <summary>
	/// Returns a value array for the specified row.
	/// </summary>
	/// <param name="rowview">Zero-based row index.</param>
	/// <returns>The value array, or null if the row is missing.</returns>
	public IValueArray GetReader(int rowview) {
		if (displayCells[rowview] == null) {
			return null;
		}
		return new BufferValue(displayCells[rowview]);
	}

	public ArrayLayout GetWriter(int rowview) {
		return ArrayLayout.Boolean;
	}

	/// <summary>
	/// Tests if the specified object is a <c>BitMatrix</c>
	/// sharing the same rows as this one.
	/// </summary>
	public bool Equals(IReaderSource obj) {
		if (obj is BitMatrix) {
			// Equality is by reference to the same row array, not by comparing bits.
			return ((BitMatrix)obj).displayCells == this.displayCells;
		}
		return false;
	}

	/// <summary>
	/// Tests if the specified cell holds a boolean equal to the value at
	/// the specified position.
	/// </summary>
	public bool ReadInto(int row, int displayIndex, Cell2 cell) {
		// A non-boolean cell never matches, whatever the bit holds.
		if (!cell.IsBoolean()) {
			return false;
		}
		return ((BoolValue)cell).GetValue() == this.displayCells[row][displayIndex];
	}

	public Cell2 ReadAt(int row, int displayIndex) {
		// Returns the shared True and False instances instead of new values.
		return this.displayCells[row][displayIndex] ? BoolValue.True : BoolValue.False;
	}

	public Expression2 ReadWith(int row, int displayIndex, EvalContext2 context) {
		return this.displayCells[row][displayIndex] ? BoolValue.True : BoolValue.False;
	}

	/// <summary>
	/// Returns the value at the specified position.
	/// </summary>
	/// <param name="row">Zero-based row index.</param>
	/// <param name="displayIndex">Zero-based index within the row.</param>
	public object ReadValue(int row, int displayIndex, EvalContext context) {

		return this.displayCells[row][displayIndex];
	}

	public void ReadText(int row, int display, StringBuilder text, FormatOptions2 options) {
		// The text is one of two pooled strings chosen by the bit.
		text.Append(this.displayCells[row][display] ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
	}
}
