/*
 * Handler signature taking a sender and CellFormatEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellFormatEventHandler(object sender, CellFormatEventArgs e);
}
