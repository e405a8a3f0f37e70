/*
 * Handler signature receiving the sender and a WorkBookEvents value instead of an EventArgs
 * object.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void WorkbookEventHandler(object sender, WorkBookEvents args);
}
