/*
 * Declares CellValidationEventHandler, taking a sender and CellValidationEventArgs and returning
 * nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellValidationEventHandler(object sender, CellValidationEventArgs e);
}
