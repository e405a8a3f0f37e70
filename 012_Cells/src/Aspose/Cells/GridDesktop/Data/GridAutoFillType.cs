/*
 * Auto-fill modes with Default as 0; members are listed out of numeric order.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridAutoFillType
    {
        Copy = 1,
        Default = 0,
        Formats = 3,
        Series = 2,
        Values = 4,
    }
}
