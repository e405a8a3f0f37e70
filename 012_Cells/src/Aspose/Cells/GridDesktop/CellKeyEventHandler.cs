/*
 * Handler signature taking a sender and CellKeyEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellKeyEventHandler(object sender, CellKeyEventArgs e);
}
