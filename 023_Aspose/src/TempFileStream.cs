using System;
using System.IO;

/// <summary>
/// Stream on a file. 
/// </summary>
sealed class TempFileStream : ByteBuffer
{
	private bool created;

	private string filePath;

	private bool removeFile;

	private TempFileStream()
	{
		created = true;
		this.removeFile = true;
	}

	private TempFileStream(FileStream fsStream, bool bCreated, bool delete, bool owning, bool streamOwning)
		: base(fsStream, owning, streamOwning)
	{
		created = bCreated;
		this.removeFile = delete;
		filePath = fsStream.Name;
	}

	/// <summary>
	/// Returns whether the underlying file is deleted when this stream is closed
	/// </summary>
	public bool Exists()
	{
		c();
		return this.removeFile;
	}

	/// <summary>
	/// Sets whether the underlying file is deleted when this stream is closed; allowed only
	/// for files created by this stream
	/// </summary>
	public void SetExists(bool d)
	{
		c();
		// Only a stream that created its file may change the delete-on-close setting.
		EnsureCreated();
		this.removeFile = d;
	}

	/// <summary>
	/// Gets a value indicating whether the file was created by this stream
	/// </summary>
	public bool DeleteOnClose()
	{
		c();
		return created;
	}

	/// <summary>
	/// Gets the path of the underlying file
	/// </summary>
	public string GetFilePath()
	{
		c();
		return filePath;
	}

	/// <summary>
	/// Gets or sets the name associated with the stream, which is the path of the file
	/// </summary>
	internal override string d
	{
		get
		{
			return base.d;
		}
		set
		{
			// A null name is ignored. Any other name counts as a file this stream created and
			// marks it for deletion on close.
			if (value != null)
			{
				base.d = value;
				filePath = value;
				created = true;
				this.removeFile = true;
			}
		}
	}

	/// <summary>
	/// Returns the underlying stream, or null if the instance is null
	/// </summary>
	public static explicit operator System.IO.Stream(TempFileStream d)
	{
		System.IO.Stream returnValue = null;
		if (d != null)
			returnValue = d.sziFd();

		return returnValue;
	}

	/// <summary>
	/// Returns the underlying file stream, or null if the instance is null
	/// </summary>
	public static explicit operator System.IO.FileStream(TempFileStream d)
	{
		// This throws InvalidCastException when the underlying stream is not a FileStream.
		System.IO.FileStream returnValue = null;
		if (d != null)
			returnValue = (System.IO.FileStream)d.sziFd();

		return returnValue;
	}

	/// <summary>
	/// Creates the file with the given name and opens it.
	/// </summary>
	/// <param name="aFileName">a String object containing the path of the file.</param>
	/// <param name="deleteOnClose">a Boolean that indicates whether the file has to be deleted when the stream is closed.</param>
	public static TempFileStream Create(string aFileName, bool deleteOnClose)
	{
		return TempFileStream.CreateTemp(aFileName, deleteOnClose, false);
	}

	/// <summary>
	/// Opens the existing file with the given name.
	/// </summary>
	/// <param name="aFileName">a String object containing the path of the file.</param>
	public static TempFileStream Open(string aFileName)
	{
		return OpenExisting(aFileName, false);
	}

	/// <summary>
	/// Creates the file with the given name and opens it.
	/// </summary>
	/// <param name="aFileName">a String object containing the path of the file.</param>
	/// <param name="deleteOnClose">a Boolean that indicates whether the file has to be deleted when the stream is closed.</param>
	/// <param name="streamOwning">the stream ownership flag passed to the base class.</param>
	internal static TempFileStream CreateTemp(string aFileName, bool deleteOnClose, bool streamOwning)
	{
		return TempFileStream.OpenInstance(aFileName, true, deleteOnClose, streamOwning);
	}

	/// <summary>
	/// Opens the existing file with the given name.
	/// </summary>
	/// <param name="aFileName">a String object containing the path of the file.</param>
	/// <param name="streamOwning">the stream ownership flag passed to the base class.</param>
	internal static TempFileStream OpenExisting(string aFileName, bool streamOwning)
	{
		return TempFileStream.OpenInstance(aFileName, false, false, streamOwning);
	}

	/// <summary>
	/// Closes the file. Then, if the file was created by this stream and deletion is requested,
	/// the file is deleted.
	/// </summary>
	protected override void sziFc()
	{
		// The flag is cleared so that a second close does not try to delete the file again.
		if (created && this.removeFile)
		{
			System.IO.File.Delete(filePath);
			this.removeFile = false;
		}

		base.sziFc();
	}

	/// <summary>
	/// Sets the underlying stream, refusing a stream on the same file
	/// </summary>
	protected override void sziFv(System.IO.Stream sStream)
	{
		System.IO.FileStream fcFile = sStream as System.IO.FileStream;
		// Paths are compared case-insensitively; passing a stream on this same file throws.
		if (fcFile != null && fcFile.Name.ToLower() == filePath.ToLower())
		{
			throw new DocumentStateException(ResourceCache.Lookup(596806281));
		}

		base.sziFv(sStream);
	}

	private static TempFileStream OpenInstance(string aFileName, bool create, bool delete, bool streamOwning)
	{
		// Create truncates an existing file, and Open throws when the file is missing. The base
		// always receives true for owning.
		return new TempFileStream(FileDescriptorFor(aFileName, (create ?
			FileMode.Create : FileMode.Open)), create, delete, true, streamOwning);
	}

	private static System.IO.FileStream FileDescriptorFor(string d, FileMode v)
	{
		System.IO.FileStream fsStream = null;
		// The file is opened read-write first and falls back to read-only; the error from the last
		// attempt is rethrown.
		FileAccess[] raAccesses = new FileAccess[] { FileAccess.ReadWrite, FileAccess.Read };
		for (var count = 0; count < raAccesses.Length; count++)
		{
			try
			{
				// FileShare.ReadWrite lets other handles read and write the file while it is open.
				fsStream = new System.IO.FileStream(d, v, raAccesses[count], FileShare.ReadWrite);
			}
			catch (UnauthorizedAccessException)
			{
				if (count == raAccesses.Length - 1) throw;
				continue;
			}
			catch (ArgumentException e)
			{
				if (!e.ParamName.Equals(ResourceCache.Lookup(596806361)) || count == raAccesses.Length - 1) throw;
				continue;
			}

			break;
		}

		return fsStream;
	}

	private void EnsureCreated()
	{
		if (!created)
			throw new DocumentStateException(ResourceCache.Lookup(596806346));
	}
}
