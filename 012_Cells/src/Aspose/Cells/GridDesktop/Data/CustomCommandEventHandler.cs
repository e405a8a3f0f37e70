/*
 * Handler signature for a command passed as a plain string, along with its sender.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public delegate void CustomCommandEventHandler(object sender, string command);
}
