/*
 * Cell error kinds: a validation failure, or a failed insert, update or delete against a data
 * source.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridCellErrorType
    {
        ValidationError = 0,
        DataSourceInsertError = 1,
        DataSourceUpdateError = 2,
        DataSourceDeleteError = 3,
    }
}
