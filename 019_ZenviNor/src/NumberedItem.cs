/// <summary>
/// Parses and formats a numbered item: IndexOf stores the parsed number, and ToString writes it
/// into a template after the shared separator.
/// </summary>
internal sealed class NumberedItem : NumericFormatBase {
    private int number;
    public override string GetName() {
        return ResourceStrings2.GetString(-922807624);
    }
    public int GetNumber() {
        return number;
    }
    public void SetNumber(int value) {
        number = value;
    }
    public override int IndexOf(string text) {
        // Drops the first two characters and the last one; for "xx123y" the length is 3, so 123 is
        // stored.
        string digits = text.Substring(2, text.Length - 1 - 2);
        SetNumber(int.Parse(digits));
        return 0;
    }
    public override void Accept(IDocumentState state) {
    }
    public override string ToString() {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922807666);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return string.Concat(separator, template.Replace(placeholder, GetNumber().ToString()));
    }
}
