/// <summary>
/// Carries a named value whose ErrorCode kind, passed to the base constructor, tells callers which
/// fields are filled. Each static factory fixes one kind and sets the text, the source or the
/// positions. Only the six-argument constructor sets index and weight, so every value built by a
/// factory has weight 0.
/// </summary>
internal sealed class CssTermValue : ProcessEventArgs {
    private int weight;
    private string text;
    /// <summary>
    /// The keyed flag chooses between just two kinds here, Keyed when true and Special when false.
    /// </summary>
    internal CssTermValue(string name, bool keyed, int index, int weight, ZipEntry source, string text) : base(name, keyed ? ErrorCode.Keyed : ErrorCode.Special) {
        SetIndex(index);
        SetSource(source);
        this.weight = weight;
        this.text = text;
    }
    internal CssTermValue(string name, ErrorCode code) : base(name, code) {
    }
    internal CssTermValue() {
    }
    internal static CssTermValue CreateKeyed(string name, ZipEntry source, string text) {
        CssTermValue value = new CssTermValue(name, ErrorCode.Keyed);
        value.SetSource(source);
        value.text = text;
        return value;
    }
    internal static CssTermValue CreateFlagged(string name, ZipEntry source, string text) {
        CssTermValue value = new CssTermValue(name, ErrorCode.Flagged);
        value.SetSource(source);
        value.text = text;
        return value;
    }
    internal static CssTermValue CreateSpecial(string name, ZipEntry source, string text) {
        CssTermValue value = new CssTermValue(name, ErrorCode.Special);
        value.SetSource(source);
        value.text = text;
        return value;
    }
    /// <summary>
    /// Textual and alternate-text values carry no source entry, only a name and text.
    /// </summary>
    internal static CssTermValue CreateTextual(string name, string text) {
        return new CssTermValue(name, ErrorCode.Textual){text = text};
    }
    internal static CssTermValue CreateAlternateText(string name, string text) {
        return new CssTermValue(name, ErrorCode.AlternateText){text = text};
    }
    /// <summary>
    /// A ranged value records begin and end positions instead of text, so GetText returns null for
    /// it.
    /// </summary>
    internal static CssTermValue CreateRanged(string name, ZipEntry source, long begin, long end) {
        CssTermValue value = new CssTermValue(name, ErrorCode.Ranged);
        value.SetName(name);
        value.SetSource(source);
        value.SetBeginPosition(begin);
        value.SetEndPosition(end);
        return value;
    }
    public int GetWeight() {
        return weight;
    }
    public string GetText() {
        return text;
    }
}
