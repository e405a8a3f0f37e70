/// <summary>
/// Parses an integer mode from text and applies it to a document's geometry. Modes 0 and 1 copy the
/// context's scale, and mode 0 also copies the context's depth when it is nonzero. It renders back
/// to text through a template.
/// </summary>
internal sealed class ModeRecord : NumericFormatBase {
    private int mode;
    public override string GetName() {
        return ResourceStrings2.GetString(-922797771);
    }
    public int GetMode() {
        return mode;
    }
    public void SetMode(int value) {
        mode = value;
    }
    public override int IndexOf(string text) {
        int parsed;
        // Drops the first two characters and the last one before parsing, so "ab12;" gives "12"
        // and mode 12. A failed parse leaves the mode unchanged, and text shorter than two
        // characters throws.
        if (int.TryParse(text.Substring(2, text.Length - 1 - 2), out parsed)) {
            mode = parsed;
        }
        return 0;
    }
    public override void Accept(IDocumentState state) {
        if (mode == 0 || mode == 1) {
            IGraphicsState graphics = state.GetGeometry();
            float scaleX = state.GetContext().GetScale().GetX();
            graphics.SetScale(scaleX, state.GetContext().GetScale().GetY());
            if (mode == 0) {
                // A zero depth is skipped, so the geometry keeps its own depth.
                if (state.GetContext().GetDepth() != 0) {
                    state.GetGeometry().SetDepth(state.GetContext().GetDepth());
                }
            }
        }
    }
    public override string ToString() {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922797765);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return string.Concat(separator, template.Replace(placeholder, mode.ToString()));
    }
}
