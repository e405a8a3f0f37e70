/*
 * Creates files and URLs for page resources from two format strings, with the page number as
 * argument 0 and the resource file name as argument 1.
 */
using System.IO;
using System.Text.RegularExpressions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class ResourceStreamFactory : IResourceStreamFactory
{
	private readonly string pathFormat;

	private readonly string urlFormat;

	public ResourceStreamFactory(string resourcePathFormat, string resourceUrlFormat)
	{
		pathFormat = resourcePathFormat;
		// The URL format is rewritten once by a regex replacement here, not on every call.
		urlFormat = Regex.Replace(resourceUrlFormat, StringTable.Lookup(678695242), StringTable.Lookup(678603958));
	}

	public Stream CreateResourceStream(int pageNumber, Resource resource)
	{
		string text = string.Format(pathFormat, pageNumber, resource.FileName);
		string directoryName = Path.GetDirectoryName(text);
		// The directory is created only when the path names one; a bare file name is created
		// relative to the current directory, and File.Create overwrites an existing file.
		if (!string.IsNullOrEmpty(directoryName))
		{
			PathUtil.EnsureDirectory(directoryName);
		}
		return File.Create(text);
	}

	public string CreateResourceUrl(int pageNumber, Resource resource)
	{
		return string.Format(urlFormat, pageNumber, resource.FileName);
	}

	public void ReleaseResourceStream(int pageNumber, Resource resource, Stream resourceStream)
	{
		// Streams handed out by CreateResourceStream are closed here.
		resourceStream.Dispose();
	}
}
