/*
 * Sort direction codes starting at 1; a zeroed SortOrder matches neither member.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum SortOrder
    {
        Ascending = 1,
        Descending = 2,
    }
}
