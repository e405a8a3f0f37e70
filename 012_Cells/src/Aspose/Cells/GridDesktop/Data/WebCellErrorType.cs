namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Member order fixes implicit values zero to three; ValidationError is the default value.
/// </summary>
public enum WebCellErrorType
{
    /// <summary>
    ///Caused when cell does not pass validation.
    ///</summary>
    ValidationError,
    /// <summary>
    ///Caused when adding a new record to the datasource fails.
    ///</summary>
    DataSourceInsertError,
    /// <summary>
    ///Caused when updating the datasource fails.
    ///</summary>
    DataSourceUpdateError,
    /// <summary>
    ///Caused when deleting a record in the datasource fails.
    ///</summary>
    DataSourceDeleteError
}
