/// <summary>
/// Parses an integer out of the middle of a text and, when it falls in 0–3, passes it to the
/// document state as spacing.
/// </summary>
internal sealed class IndexOption : NumericFormatBase {
    /// <summary>
    /// The value −1 marks "not set", and Accept ignores it.
    /// </summary>
    private int index = -1;

    [System.Runtime.CompilerServices.SpecialName] public override string GetName() { return ResourceStrings2.GetString(-922802541); }

    public int GetIndex() { return index; }

    public void SetIndex(int value) { index = value; }

    /// <summary>
    /// Skips the first two characters and drops the last one. For example, "ab12c" has length 5, so
    /// Substring(2, 2) gives "12" and index becomes 12. This uses the current culture, because no
    /// format provider is passed.
    /// </summary>
    public override int IndexOf(string text) { index = int.Parse(text.Substring(2, text.Length - 1 - 2)); return 0; }

    public override void Accept(IDocumentState state) {
        // Only values 0 through 3 reach SetSpacing; anything else is dropped silently.
        if (index > -1 && index < 4) { state.SetSpacing(index); }
    }

    public override string ToString() {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922802535);
        string placeholder = ResourceStrings2.GetString(-923331296);
        string result = separator + template.Replace(placeholder, index.ToString());
        return result;
    }
}
