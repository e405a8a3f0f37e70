/*
 * Handler signature taking a sender and CellControlEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellControlEventHandler(object sender, CellControlEventArgs e);
}
