/// <summary>
/// Integer query contract whose getters are overloaded by argument count (none, one index, or a row
/// and column), with GetColumn and GetRow also taking a span. SetCount and Clear change state,
/// MapColumns and MapRows each take and return a Layout2, Find maps a value to an int, and GetCell
/// returns an EdgeSide for a row and column.
/// </summary>
internal interface IIntegerRegister
{
    int GetColumn();

    int GetRow();

    int GetFirstColumn();

    int GetFirstRow();

    int GetCount();

    int GetCellIndex();

    int GetColumn(int index);

    int GetRow(int index);

    int GetFirstColumn(int index);

    int GetFirstRow(int index);

    int GetCount(int index);

    int GetCellIndex(int index);

    int GetColumn(int row, int column, int span);

    int GetRow(int row, int column, int span);

    int GetColumn(int row, int column);

    int GetRow(int row, int column);

    void SetCount(int index, int count);

    void Clear();

    Layout2 MapColumns(Layout2 layout);

    int GetFirstColumn(int row, int column);

    int GetFirstRow(int row, int column);

    int GetLast(int index);

    int Find(int value);

    Layout2 MapRows(Layout2 layout);

    int GetLast();

    EdgeSide GetCell(int row, int column);
}
