/*
 * Creates one output file per page from a composite path format and disposes each stream when the
 * caller releases it.
 */
using System.IO;
using GalnoRas.Viewer.Interfaces;

#pragma warning disable
internal sealed class PageStreamFactory : IPageStreamFactory
{
	public PageStreamFactory(string format) => pathFormat = format;

	public Stream CreatePageStream(int pageNumber)
	{
		// The page number fills placeholder {0}; for example, "page_{0}.png" with page 3 gives
		// "page_3.png".
		string filePath = string.Format(pathFormat, pageNumber);
		string directory = Path.GetDirectoryName(filePath);
		// A bare file name has no directory part, so no folder is created. File.Create overwrites
		// any existing file.
		if (!string.IsNullOrEmpty(directory))
		{
			PathUtilities.EnsureDirectory(directory);
		}

		return File.Create(filePath);
	}

	public void ReleasePageStream(int pageNumber, Stream pageStream)
	{
		pageStream.Dispose();
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string pathFormat;
}
#pragma warning restore
