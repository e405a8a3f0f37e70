/*
 * Handler signature taking a sender and CellCopyComboBoxEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellCopyComboBoxEventHandler(object sender, CellCopyComboBoxEventArgs e);
}
