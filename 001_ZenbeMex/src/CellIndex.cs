/// <summary>
/// Splits a cell number into a row (value / 9) and a column (value % 9); for example, 20 gives row
/// 2, column 2.
/// </summary>
internal sealed class CellIndex {
    private readonly int column;
    private readonly int index;
    private readonly int row;
    internal CellIndex(int value) {
        column = value % 9;
        index = value;
        row = value / 9;
    }
    internal int GetColumn() {
        return column;
    }
    internal int GetIndex() {
        return index;
    }
    internal int GetRow() {
        return row;
    }
}
