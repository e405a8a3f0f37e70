/*
 * Callback contract returning the caption text for a given row index.
 */
namespace Aspose.Cells.GridDesktop
{
    public interface ICustomRowCaption
    {
        string GetCaption(int row);
    }
}
