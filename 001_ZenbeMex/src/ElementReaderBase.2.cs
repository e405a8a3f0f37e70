/// <summary>
/// Base for readers that apply a property from a byte buffer. The keyword form is tried first; the
/// enum form is tried only when the load options did not request keywords only.
/// </summary>
internal abstract class ElementReaderBase {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ParserContext context;
    private readonly bool keywordsOnly;
    protected abstract bool TryApplyKeywordProperty(ByteBuffer3 buffer);
    protected abstract bool TryApplyEnumProperty(ByteBuffer3 buffer);
    protected ElementReaderBase(ParserContext context) {
        this.context = context;
        // With no load options, keywordsOnly stays false, so both forms are tried.
        if (context.LoadOptions() != null) {
            keywordsOnly = context.LoadOptions().KeywordsOnly();
        }
    }
    internal bool TryApplyProperty(ByteBuffer3 buffer) {
        if (TryApplyKeywordProperty(buffer)) {
            return true;
        }
        if (keywordsOnly) {
            return false;
        }
        return TryApplyEnumProperty(buffer);
    }
    internal bool IsKeywordsOnly() {
        return keywordsOnly;
    }
    protected ParserContext GetContext() {
        return context;
    }
}
