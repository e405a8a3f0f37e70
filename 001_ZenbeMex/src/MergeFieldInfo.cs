/*
 * Stores a merge field's name, argument, format, width and height through plain get and set pairs
 * with no validation. Only the name and argument feed BuildFieldCode, which passes them to
 * FieldMergeField.ffgy, so the format and dimensions have no effect on the generated code.
 */
using ZenbeMex.Fields;

/// <summary>
/// Holds the parts of a merge field and builds its field code.
/// </summary>
internal sealed class MergeFieldInfo
{
    internal string GetFieldName()
    {
        return this.fieldName;
    }

    internal void SetFieldName(string d)
    {
        this.fieldName = d;
    }

    internal string GetFieldArgument()
    {
        return this.fieldArgument;
    }

    internal void SetFieldArgument(string d)
    {
        this.fieldArgument = d;
    }

    internal FieldMergeField.xtw GetFormat()
    {
        return this.format;
    }

    internal void SetFormat(FieldMergeField.xtw d)
    {
        this.format = d;
    }

    internal MergeFieldImageDimension GetWidth()
    {
        return this.width;
    }

    internal void SetWidth(MergeFieldImageDimension d)
    {
        this.width = d;
    }

    internal MergeFieldImageDimension GetHeight()
    {
        return this.height;
    }

    internal void SetHeight(MergeFieldImageDimension d)
    {
        this.height = d;
    }

    /// <summary>
    /// Reads through the getters rather than the fields, and null values are passed on as they are.
    /// </summary>
    internal string BuildFieldCode()
    {
        return FieldMergeField.ffgy(GetFieldName(), GetFieldArgument());
    }

    private string fieldName;
    private string fieldArgument;
    private FieldMergeField.xtw format;
    private MergeFieldImageDimension width;
    private MergeFieldImageDimension height;
}
