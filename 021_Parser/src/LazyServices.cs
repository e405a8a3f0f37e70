/// <summary>
/// Hands out three services, creating each one on its first request and returning the same instance
/// afterwards; the loader is a FileOpener and the text format is a PathProvider.
/// </summary>
internal sealed class LazyServices : ServiceProviderBase {
	private PathResolver pathResolver;
	private FileOpener fileOpener;
	private TextFormatBase textFormat;
	public PathResolver GetPathResolver() {
		if (pathResolver == null){
			pathResolver = new DirectoryProvider();
		}
		return pathResolver;
	}
	public IDocumentLoader GetDocumentLoader() {
		if (fileOpener == null){
			fileOpener = new FileOpener();
		}
		return fileOpener;
	}
	public TextFormatBase GetTextFormat() {
		if (textFormat == null){
			textFormat = new PathProvider();
		}
		return textFormat;
	}
}
