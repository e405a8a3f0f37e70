/*
 * Handler signature taking a sender and WorksheetEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void WorksheetEventHandler(object sender, WorksheetEventArgs args);
}
