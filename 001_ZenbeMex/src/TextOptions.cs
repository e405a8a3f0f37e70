/// <summary>
/// Pair of settable options, a text that starts empty and a visibility flag that starts true. The
/// text setter stores null as given, so Text can return null after it has been set.
/// </summary>
internal sealed class TextOptions {
    private string text = string.Empty;
    private bool visible = true;
    public TextOptions() {
    }
    internal string Text() {
        return text;
    }
    internal void Text(string value) {
        text = value;
    }
    internal bool Visible() {
        return visible;
    }
    internal void Visible(bool value) {
        visible = value;
    }
}
