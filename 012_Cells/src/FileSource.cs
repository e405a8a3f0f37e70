/*
 * Wraps a file path so it can be opened for reading, tested for existence and measured in bytes,
 * with the length capped at int.MaxValue.
 */
using System.IO;

internal sealed class FileSource : FileSourceBase
{
	private readonly string physicalPath;
	public FileSource(string physicalPath)
	{
		this.physicalPath = physicalPath;
	}
	public string FullPath()
	{
		return physicalPath;
	}
	public override Stream OpenStream()
	{
		return File.OpenRead(FullPath());
	}
	[Toggle(false)]
	public override int GetLength()
	{
		// A missing file reports length 0 rather than throwing.
		if (!Exists())
		{
			return 0;
		}
		FileInfo physicalFile = new FileInfo(FullPath());
		// Files of 2 GB or more report int.MaxValue, the largest length an int can hold.
		return physicalFile.Length > int.MaxValue ? int.MaxValue : (int)physicalFile.Length;
	}
	[Toggle(false)]
	public override bool Exists()
	{
		// A null or empty path reports false before File.Exists is consulted.
		if (!IoUtil.IsNotNullOrEmpty(FullPath()))
		{
			return false;
		}
		return File.Exists(FullPath());
	}
	public override string ToString()
	{
		return "{ physicalPath=" + this.physicalPath + " }";
	}
}
