/*
 * Like CellEventHandler, but each handler returns a string; with several subscribers, invoking it
 * yields only the last one's result.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public delegate string CellEventStringHandler(object sender, CellEventArgs e);
}
