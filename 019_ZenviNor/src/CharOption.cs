/// <summary>
/// Holds one separator character option. IndexOf parses it from text and enables the option. Accept
/// pushes it into the document body, or resets the body's separator when none is set. ToString
/// renders the enabled form, or a fixed default string when disabled.
/// </summary>
internal sealed class CharOption : NumericFormatBase {
    internal char separator;
    public override string GetName() {
        return ResourceStrings2.GetString(-922800784);
    }
    public char GetSeparator() {
        return separator;
    }
    public void SetSeparator(char value) {
        separator = value;
    }
    /// <summary>
    /// Only text longer than two characters changes anything. For example, "ab;" stores ';' and
    /// enables the option, while "ab" leaves the separator and IsEnabled untouched. The return
    /// value is 0 in every case.
    /// </summary>
    public override int IndexOf(string text) {
        if (text.Length > 2) {
            separator = text[2];
            IsEnabled = true;
        }
        return 0;
    }
    public override void Accept(IDocumentState state) {
        // A separator of '\0', the field's default, resets the body's separator instead of setting
        // it to a null character.
        if (separator == 0) {
            state.GetBody().ResetSeparator();
            return;
        }
        state.GetBody().SetSeparator(separator);
    }
    public override string ToString() {
        if (IsEnabled) {
            return string.Concat(ResourceStrings2.GetString(-922800784), separator.ToString(), ResourceStrings2.GetString(-923309886));
        }
        return ResourceStrings2.GetString(-922800825);
    }
}
