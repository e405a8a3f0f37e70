/*
 * Callback contract returning the caption text for a given column index.
 */
namespace Aspose.Cells.GridDesktop
{
    public interface ICustomColumnCaption
    {
        string GetCaption(int column);
    }
}
