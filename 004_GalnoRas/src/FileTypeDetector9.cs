/// <summary>
/// Wraps another IFileTypeDetector and exposes it to subclasses through DetectFormat, which
/// forwards the stream and load options to it. Subclasses supply GetFileType and can delegate to
/// the wrapped detector.
/// </summary>
internal abstract class FileTypeDetector9 : IFileTypeDetector
{
	private readonly IFileTypeDetector inner;

	protected FileTypeDetector9(IFileTypeDetector inner)
	{
		this.inner = inner;
	}

	private IFileTypeDetector GetInner()
	{
		return this.inner;
	}

	protected GalnoRas.Merger.Domain.FileType DetectFormat(System.IO.Stream stream, GalnoRas.Merger.Domain.Options.ILoadOptions loadOptions)
	{
		return this.GetInner().GetFileType(stream, loadOptions);
	}

	public abstract GalnoRas.Merger.Domain.FileType GetFileType(System.IO.Stream stream, GalnoRas.Merger.Domain.Options.ILoadOptions loadOptions);
}
