namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Values are distinct powers of two apart from Undefined, so each type occupies its own bit;
/// Undefined is zero.
/// </summary>
public enum GridPivotFieldType
{
    /// <summary>
    ///Undefined field type.
    ///</summary>
    Undefined,
    /// <summary>
    ///Pivot field type is Row Field.
    ///</summary>
    Row = 1,
    /// <summary>
    ///Pivot field type is Column Field.
    ///</summary>
    Column = 2,
    /// <summary>
    ///Pivot field type is Data Filter Field.
    ///</summary>
    Page = 4,
    /// <summary>
    ///Pivot field type is Data Field.
    ///</summary>
    Data = 8,
}
