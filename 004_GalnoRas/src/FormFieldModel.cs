/// <summary>
/// Holds the type name, result and checked state of an ZenbeMex FormField as they were at
/// construction. Later changes to the field are not reflected here.
/// </summary>
internal sealed class FormFieldModel : DocumentNodeItem, FieldResult, IStyledChange
{
    private string fieldType;
    private string result;
    private bool isChecked;

    internal FormFieldModel(ZenbeMex.Fields.FormField field) : base(field)
    {
        var type = field.Type;
        // This is the enum member's name as text, for example "FieldFormCheckBox" for a check box.
        var typeName = type.ToString();
        this.FieldType(typeName);
        this.Result(field.Result);
        // Checked is copied for every field type, not only check boxes.
        this.IsChecked(field.Checked);
    }

    /// <summary>
    /// Gets FormField type name.
    /// </summary>
    /// <returns>
    /// The System.String value.
    /// </returns>
    public string GetFieldType()
    {
        return this.fieldType;
    }

    /// <summary>
    /// Sets FormField type name.
    /// </summary>
    /// <param name="value">
    /// The String value.
    /// </param>
    public void FieldType(string value)
    {
        this.fieldType = value;
    }

    /// <summary>
    /// Gets FormField value.
    /// </summary>
    /// <returns>
    /// The System.String value.
    /// </returns>
    public string GetResult()
    {
        return this.result;
    }

    /// <summary>
    /// Sets FormField value.
    /// </summary>
    /// <param name="value">
    /// The String value.
    /// </param>
    public void Result(string value)
    {
        this.result = value;
    }

    /// <summary>
    /// Gets checked value.
    /// </summary>
    /// <returns>
    /// The System.Boolean value.
    /// </returns>
    public bool IsChecked()
    {
        return this.isChecked;
    }

    /// <summary>
    /// Sets checked value
    /// </summary>
    /// <param name="value">
    /// The Boolean value.
    /// </param>
    public void IsChecked(bool value)
    {
        this.isChecked = value;
    }
}
