/*
 * Sort orientation codes starting at 1; a zeroed value matches neither member.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum SortOrientation
    {
        SortTopToBottom = 1,
        SortLeftToRight = 2,
    }
}
