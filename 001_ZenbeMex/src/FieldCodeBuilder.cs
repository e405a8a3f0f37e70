/// <summary>
/// Holds one text value. FromText returns it wrapped in a string-table format string, and
/// FromFieldCode returns a builder whose value is taken from a field code's field.
/// </summary>
internal sealed class FieldCodeBuilder
{
    private string value = string.Empty;

    private FieldCodeBuilder()
    {
    }

    internal static string FromText(string text)
    {
        FieldCodeBuilder builder = new FieldCodeBuilder();
        builder.SetValue(text);
        return builder.BuildText();
    }

    internal static FieldCodeBuilder FromFieldCode(cfy fieldCode)
    {
        FieldCodeBuilder builder = new FieldCodeBuilder();
        ZenbeMex.Fields.Field field = fieldCode.apkf();
        builder.SetValue(field.ffdi().bmax(0, true, true));
        return builder;
    }

    private string BuildText()
    {
        return string.Format(StringTable.cgza(1247237071), GetValue());
    }

    internal string GetValue()
    {
        return value;
    }

    private void SetValue(string text)
    {
        // The text passes through ObjectComparer.byjl before it is stored.
        ObjectComparer.byjl(text, StringTable.cgza(1247080929));
        value = text;
    }
}
