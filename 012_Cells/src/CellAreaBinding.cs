/// <summary>
/// Pairs a rectangular area, stored as first row, first column, last row and last column, with the
/// Table it belongs to. Both matching methods hand only the areas to bhme, so the sheet never takes
/// part; a null sheet means no context.
/// </summary>
internal sealed class CellAreaBinding
{
    private CellRange6 area;
    private Table sheet;

    internal CellAreaBinding(int firstRow, int firstColumn, int lastRow, int lastColumn, Table sheet)
    {
        this.area = default(CellRange6);
        this.area.bhlw = firstRow;
        this.area.bhly = firstColumn;
        this.area.bhlx = lastRow;
        this.area.bhlz = lastColumn;
        this.sheet = sheet;
    }

    internal CellRange6 GetCellArea()
    {
        return this.area;
    }

    public Table GetSheetContext()
    {
        return this.sheet;
    }

    internal bool HasNoContext()
    {
        return this.sheet == null;
    }

    internal bool MatchesArea(CellRange6 other)
    {
        return this.area.bhme(other);
    }

    internal bool MatchesBinding(CellAreaBinding other)
    {
        return this.area.bhme(other.area);
    }
}
