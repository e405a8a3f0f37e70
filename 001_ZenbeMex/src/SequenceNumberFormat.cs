/// <summary>
/// Parses a sequence-numbering field into a name, text and number style, then writes them back
/// through an INumberedWriter.
/// </summary>
internal sealed class SequenceNumberFormat : FormatBase {
    private readonly string text;
    internal SequenceNumberFormat(string name, string text, ZenbeMex.NumberStyle style) : base(name, style) {
        this.text = text;
    }
    internal static SequenceNumberFormat FromField(FieldContext2 field) {
        // Only a matching field name with valid arguments and exactly 3 or 5 of them is accepted.
        // Any other shape returns null rather than throwing.
        if (!(field.GetFieldName() == StringTable2.Lookup(-2076190725) && FormatBase.HasValidArguments(field.GetArguments()) && (field.GetArguments().GetCount() == 3 || field.GetArguments().GetCount() == 5))) {
            return null;
        }
        string name = FormatBase.GetText(field.GetArguments()[0]);
        if (name == null) {
            return null;
        }
        // Argument 2 must be a text element; argument 1 is never examined.
        ValueKind3 argument = field.GetArguments()[2];
        if (argument.GetKind() != ElementKind.Text) {
            return null;
        }
        ZenbeMex.NumberStyle style;
        string styleText;
        string value = ((TextRun3)(object)argument).GetText();
        // Arabic is the default for three arguments. With five, argument 4 supplies the style, and
        // if it has no text the whole field is rejected.
        style = ZenbeMex.NumberStyle.Arabic;
        if (field.GetArguments().GetCount() == 5) {
            styleText = FormatBase.GetText(field.GetArguments()[4]);
            if (styleText == null) {
                return null;
            }
            style = FormatBase.ParseStyle(styleText);
        }
        return new SequenceNumberFormat(name, value, style);
    }
    internal override void WriteTo(INumberedWriter writer) {
        writer.WriteSequence(this.GetName(), text, GetStyle());
    }
}
