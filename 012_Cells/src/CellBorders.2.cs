/// <summary>
/// Rectangle of cells given by start and end row and column indices.
/// </summary>
internal sealed class CellBorders
{
    internal int StartRow;
    internal int StartColumn;
    internal int EndRow;
    internal int EndColumn;
}
