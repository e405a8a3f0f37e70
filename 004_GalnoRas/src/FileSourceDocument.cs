/// <summary>
/// Describes a document backed by a file path: its key, dates, extension and length are read from a
/// FileInfo, and serialization writes the full path after the base data.
/// </summary>
internal sealed class FileSourceDocument : SerializableDocument
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.IO.FileInfo _fileInfo;

	public FileSourceDocument(System.IO.FileInfo fileInfo)
	{
		ArgumentGuard3.brte(fileInfo, "fileInfo");
		_fileInfo = fileInfo;
	}

	public FileSourceDocument(string filePath)
		: this(new System.IO.FileInfo(filePath))
	{
		ArgumentGuard3.brte(filePath, "filePath");
	}

	public FileSourceDocument(System.IO.Stream stream)
		: base(stream)
	{
		// Reads the path that WriteSourceKind appends after the base data, so the two must keep
		// the same order.
		string text = BinarySerializer.ReadString(stream);
		_fileInfo = new System.IO.FileInfo(text);
	}

	public override GalnoRas.Search.Common.DocumentSourceKind DocumentSourceKind => GalnoRas.Search.Common.DocumentSourceKind.File;

	public override string DocumentKey
	{
		get
		{
			// Returns the full path, so a relative path given to a constructor becomes an absolute
			// key resolved against the current directory.
			return _fileInfo.FullName;
		}
	}

	public override bool IsLazy => false;

	public System.DateTime GetCreationTime()
	{
		return _fileInfo.CreationTime;
	}

	public override System.DateTime ModificationDate
	{
		get
		{
			return _fileInfo.LastWriteTime;
		}
	}

	public override string Extension
	{
		get
		{
			return _fileInfo.Extension;
		}
	}

	internal override GalnoRas.Search.Common.Document __n469c3e733face37c2ff66971()
	{
		throw new System.NotSupportedException();
	}

	internal override void Prepare()
	{
		throw new System.NotSupportedException();
	}

	public long GetFileLength()
	{
		// FileInfo throws FileNotFoundException here if the file does not exist.
		return _fileInfo.Length;
	}

	internal override void WriteSourceKind(System.IO.Stream stream)
	{
		base.WriteSourceKind(stream);
		BinarySerializer.Write(_fileInfo.FullName, stream);
	}
}
