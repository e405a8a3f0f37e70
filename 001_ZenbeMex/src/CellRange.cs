/*
 * Holds a block of cells as start and end row and column indexes plus prefix and suffix strings;
 * the parameterless constructor leaves every index at 0 and both strings null.
 */
using System.Drawing.Drawing2D;

internal sealed class CellRange
{
    internal int StartRow;
    internal int StartColumn;
    internal int EndRow;
    internal int EndColumn;
    internal string Prefix;
    internal string Suffix;
    internal CellRange()
    {
        StartRow = 0;
        StartColumn = 0;
    }
    internal CellRange(int startRow, int startColumn, int endRow, int endColumn)
    {
        StartRow = startRow;
        StartColumn = startColumn;
        EndRow = endRow;
        EndColumn = endColumn;
    }
}
