/*
 * Data-namespace CellEventHandler, distinct from the same-named parent-namespace delegate, so
 * qualify it when both are imported.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public delegate void CellEventHandler(object sender, CellEventArgs e);
}
