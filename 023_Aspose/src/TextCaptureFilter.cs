/// <summary>
/// Collects the ASCII character of every byte passed to AppendByte and fixes the text when Finish
/// runs. TryEmitMatch reports a match that ends at the same position with empty output when the
/// single byte there matches the shared compiled pattern; otherwise the base decides. Reset clears
/// both the text and the builder.
/// </summary>
internal sealed class TextCaptureFilter : Chunk2 {
    private string text;
    private System.Text.StringBuilder builder;
    public TextCaptureFilter(Chunk2 parent, byte[] data) : base(parent, data) {
        fen = new byte[0][];
        fem = new byte[][]{System.Text.Encoding.ASCII.GetBytes(ResourceCache.Lookup(596723243))};
        builder = new System.Text.StringBuilder();
    }
    private static System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(ResourceCache.Lookup(596737490), System.Text.RegularExpressions.RegexOptions.Compiled);
    public string GetText() {
        return text;
    }
    public void SetText(string value) {
        text = value;
    }
    public override void Reset() {
        text = null;
        builder = new System.Text.StringBuilder();
        base.Reset();
    }
    protected override bool TryEmitMatch(int position, out byte[] output, out int end) {
        if (pattern.IsMatch(System.Text.Encoding.ASCII.GetString(new byte[]{fep[position]}))) {
            end = position;
            output = new byte[0];
            return true;
        }
        return base.TryEmitMatch(position, out output, out end);
    }
    protected override void AppendByte(int position) {
        builder.Append(System.Text.Encoding.ASCII.GetString(new byte[]{fep[position]}));
        base.AppendByte(position);
    }
    protected override void Finish() {
        text = builder.ToString();
        base.Finish();
    }
}
