/// <summary>
/// Abstract base that keeps the GlyphTable given at construction and hands it to subclasses through
/// GetContext.
/// </summary>
internal abstract class ColorSettingsBase {
    private GlyphTable context;
    public ColorSettingsBase(GlyphTable context) {
        SetContext(context);
    }
    protected GlyphTable GetContext() {
        return context;
    }
    /// <summary>
    /// Private and called only from the constructor, so the context is never replaced; null is
    /// stored unchecked.
    /// </summary>
    private void SetContext(GlyphTable value) {
        context = value;
    }
}
