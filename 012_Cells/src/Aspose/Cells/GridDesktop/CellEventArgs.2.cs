/*
 * Declares CellEventHandler for the grid namespace; a same-named delegate also exists in the Data
 * namespace.
 */
namespace Aspose.Cells.GridDesktop
{
    public delegate void CellEventHandler(object sender, CellEventArgs e);
}
