namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Dotted is implicitly zero and is therefore the value of an uninitialized field.
/// </summary>
public enum GridlineType
{
    /// <summary>
    ///Dotted gridline style.
    ///</summary>
    Dotted,
    /// <summary>
    ///Hair gridline style.
    ///</summary>
    Hair = 1
}
