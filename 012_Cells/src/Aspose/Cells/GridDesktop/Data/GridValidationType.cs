namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Member order fixes the implicit values from AnyValue as zero up to CheckBox as fourteen, so new
/// kinds must be appended at the end to keep existing values stable.
/// </summary>
public enum GridValidationType
{
    /// <summary>
    ///No data validation.
    ///</summary>
    AnyValue,
    /// <summary>
    ///Integral number data validation.
    ///</summary>
    WholeNumber,
    /// <summary>
    ///Real number data validation.
    ///</summary>
    Decimal,
    /// <summary>
    ///Data validation based on list.
    ///</summary>
    List,
    /// <summary>
    ///Date data validation.
    ///</summary>
    Date,
    /// <summary>
    ///Time data validation.
    ///</summary>
    Time,
    /// <summary>
    ///Text length data validation.
    ///</summary>
    TextLength,
    /// <summary>
    ///Custom data validation.
    ///</summary>
    Custom,
    /// <summary>
    ///Data validation based on a text input list.
    ///</summary>
    DropDownList,
    /// <summary>
    ///Data validation based on a text input list with a textbox.
    ///</summary>
    FreeList,
    /// <summary>
    ///Data validation based on a custom expression.
    ///</summary>
    CustomExpression,
    /// <summary>
    ///Data validation only accept booling values.
    ///</summary>
    Boolean,
    /// <summary>
    ///Data validation only accept Date and time values.
    ///</summary>
    DateTime,
    /// <summary>
    ///Data validation based on an inner function.
    ///</summary>
    CustomFunction,
    /// <summary>
    ///Data validation only accept boolean values, using checkboxes.
    ///</summary>
    CheckBox
}
