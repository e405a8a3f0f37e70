/// <summary>
/// Plain mutable record of a grid cell's row, column, span and style.
/// </summary>
internal sealed class CellInfo
{
    public int Row;
    public GridStyle Style;
    public int Column;
    public int Span;
}
