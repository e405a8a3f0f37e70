/// <summary>
/// Holds field text that has passed ArgumentGuard.Require in SetText, either to format it once
/// through a string-table pattern or to take it from a FieldRange's field.
/// </summary>
internal sealed class FieldText
{
    private string text = string.Empty;

    private FieldText() { }

    internal static string FormatText(string value)
    {
        FieldText fieldText = new FieldText();
        fieldText.SetText(value);
        // Format must follow SetText, because text starts as the empty string.
        return fieldText.Format();
    }

    internal static FieldText FromField(FieldRange range)
    {
        FieldText fieldText = new FieldText();
        ZenbeMex.Fields.Field field = range.GetField();
        fieldText.SetText(field.fewm().dojx(0, true, true));
        return fieldText;
    }

    private string Format()
    {
        return string.Format(StringTable2.Lookup(-2076803601), GetText());
    }

    internal string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        ArgumentGuard.Require((object)value, StringTable2.Lookup(-2076847359));
        text = value;
    }
}
