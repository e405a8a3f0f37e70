/*
 * Turns a path into a FileSource by wrapping a FileInfo for it.
 */
using System.IO;

internal sealed class FileOpener: IDocumentLoader
{
	public FileSource Load(string path)
	{
		string filePath = path;
		FileSource source = new FileInfoWrapper(new System.IO.FileInfo(filePath));
		return source;
	}
}
