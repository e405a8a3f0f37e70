/// <summary>
/// Handler whose factory methods each return a new PlainTextExtractor as writer, an
/// IndentedTextFormatter as reader and a TextTableRenderer that shares the constructor's resolver.
/// </summary>
internal sealed class ScopeFactory : ReadOnlyHandler {
	private readonly BorderGlyphResolver glyphResolver;
	#region Constructors
	public ScopeFactory(BorderGlyphResolver resolver): base(false) {
		glyphResolver = resolver;
	}
	#endregion
	public override TextFormatterBase CreateWriter() {
		return new PlainTextExtractor();
	}
	public override ExtractorBase CreateReader() {
		return new IndentedTextFormatter();
	}
	public override ChildBase CreateHandler() {
		return new TextTableRenderer(glyphResolver);
	}
}
