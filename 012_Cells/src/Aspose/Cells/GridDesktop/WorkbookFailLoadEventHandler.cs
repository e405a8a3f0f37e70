/*
 * Handler signature carrying a message string alongside the sender.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void WorkbookFailLoadEventHandler(object sender, string msg);
}
