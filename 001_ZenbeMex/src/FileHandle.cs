/// <summary>
/// Wraps a FileInfo for one path and exposes its name, full path and existence; TryDelete returns
/// true on success and turns any exception from the delete into false.
/// </summary>
internal sealed class FileHandle : IFontNames
{
	private readonly System.IO.FileInfo file;

	internal FileHandle(string path)
	{
		file = new System.IO.FileInfo(path);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetFileName()
	{
		return file.Name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetFullPath()
	{
		return file.FullName;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool FileExists()
	{
		return file.Exists;
	}

	public bool TryDelete()
	{
		try
		{
			file.Delete();
			return true;
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
