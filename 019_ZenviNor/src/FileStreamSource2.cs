/// <summary>
/// Provides the content of a local file.
/// </summary>
[System.Serializable]
internal sealed class FileStreamSource2 : StreamSource3
{
	private readonly string path;

	/// <summary>
	/// The path is not checked here; a missing file shows up as zero length or as an exception from
	/// GetStream.
	/// </summary>
	public FileStreamSource2(string filePath)
	{
		path = filePath;
	}

	/// <summary>
	/// Gets the local file system path.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.String"/> containing the local file system path.
	/// </returns>
	public string GetPath()
	{
		return path;
	}

	/// <summary>
	/// Gets a content stream for this file.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.IO.Stream"/> connected to this file.
	/// </returns>
	public override System.IO.Stream GetStream()
	{
		// Each call opens a new read-only stream that the caller must dispose.
		System.IO.FileStream result = System.IO.File.OpenRead(GetPath());
		return result;
	}

	/// <summary>
	/// Gets the content length of this file, if it exists.
	/// </summary>
	[Portable(false)]
	public override int GetLength()
	{
		if (!__nceae01a7a3abcc20c6741e82())
		{
			// A missing file or null path reports zero instead of throwing.
			return 0;
		}
		System.IO.FileInfo fileInfo = new System.IO.FileInfo(GetPath());
		// Sizes above int.MaxValue do not fit this cast.
		int length = (int)fileInfo.Length;
		return length;
	}

	/// <summary>
	/// Checks the existence of this file.
	/// </summary>
	[Portable(false)]
	public override bool __nceae01a7a3abcc20c6741e82()
	{
		if (GetPath() == null)
		{
			return false;
		}
		bool exists = System.IO.File.Exists(GetPath());
		return exists;
	}
}
