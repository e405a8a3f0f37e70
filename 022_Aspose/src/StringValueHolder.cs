/// <summary>
/// Keeps the string given at construction and returns it unchanged from GetText.
/// </summary>
internal sealed class StringValueHolder : TextBase {
    private readonly string text;
    public StringValueHolder(string displayName) {
        text = displayName;
    }
    public string GetText() {
        return text;
    }
}
