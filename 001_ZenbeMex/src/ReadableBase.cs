/// <summary>
/// Adds a fixed GlyphKind, set at construction, to CipherBase4; the enabled flag is passed to the
/// base.
/// </summary>
internal abstract class ReadableBase : CipherBase4 {
    private readonly GlyphKind kind;
    internal ReadableBase(bool enabled, GlyphKind kind) : base(enabled) {
        this.kind = kind;
    }
    public GlyphKind Kind() {
        return kind;
    }
}
