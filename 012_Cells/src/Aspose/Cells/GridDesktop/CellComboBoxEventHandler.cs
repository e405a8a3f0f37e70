/*
 * Handler signature taking a sender and CellComboBoxEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellComboBoxEventHandler(object sender, CellComboBoxEventArgs e);
}
