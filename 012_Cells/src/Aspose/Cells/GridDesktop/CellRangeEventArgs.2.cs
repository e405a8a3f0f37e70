/*
 * Declares CellRangeEventHandler, taking a sender and CellRangeEventArgs and returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellRangeEventHandler(object sender, CellRangeEventArgs e);
}
