/// <summary>
/// Immutable row and column pair; Add sums both parts and OffsetRow moves only the row, each
/// returning a new instance, with no explicit overflow check on the sums.
/// </summary>
internal sealed class Offset2D {
	private readonly int row;
	private readonly int column;
	internal Offset2D(int rowValue, int columnValue) {
		row = rowValue;
		column = columnValue;
	}

	internal static Offset2D Add(Offset2D first, Offset2D second) {
		return new Offset2D(first.Row() + second.Row(), first.Column() + second.Column());
	}

	internal static Offset2D OffsetRow(Offset2D offset, int rows) {
		return new Offset2D(offset.Row() + rows, offset.Column());
	}

	public int Column() {
		return column;
	}

	public int Row() {
		return row;
	}
}
