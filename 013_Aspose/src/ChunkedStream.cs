/*
 * Wraps a FileStream around a file, by default a new uniquely named file in a subfolder of the
 * system temp folder, and deletes that file on dispose when deleteOnDispose is set. The
 * constructors differ only in how they choose the path, open mode and access.
 */
using System;
using System.IO;

internal sealed class ChunkedStream : FileStream
{
	private readonly bool deleteOnDispose;

	public ChunkedStream(string path = null, bool deleteOnDispose = true, FileMode mode = FileMode.OpenOrCreate, FileAccess access = FileAccess.ReadWrite, FileShare share = FileShare.None)
		: base(path ?? ChunkedStream.CreateTempFilePath(), mode, access, share)
	{
		this.deleteOnDispose = deleteOnDispose;
	}

	public ChunkedStream() : base(ChunkedStream.CreateTempFilePath(), FileMode.Create, FileAccess.ReadWrite, FileShare.None)
	{
		deleteOnDispose = true;
	}

	/// <summary>
	/// Input opens a fresh temp name with FileMode.OpenOrCreate, so the empty file is created for reading.
	/// </summary>
	public ChunkedStream(StreamDirection direction, bool deleteOnDispose)
		: base(ChunkedStream.CreateTempFilePath(), (direction != StreamDirection.Output) ? FileMode.OpenOrCreate : FileMode.Create, (direction != StreamDirection.Output) ? FileAccess.Read : FileAccess.Write)
	{
		this.deleteOnDispose = deleteOnDispose;
	}

	/// <summary>
	/// For a given path, Output appends to the end of the file and input opens it read-only, so a
	/// missing file fails here rather than being created.
	/// </summary>
	public ChunkedStream(string path, StreamDirection direction, bool deleteOnDispose)
		: base(path, (direction != StreamDirection.Output) ? FileMode.Open : FileMode.Append, (direction != StreamDirection.Output) ? FileAccess.Read : FileAccess.Write)
	{
		this.deleteOnDispose = deleteOnDispose;
	}

	public ChunkedStream(byte[] data)
		: this()
	{
		Write(data, 0, data.Length);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		base.Write(buffer, offset, count);
	}

	public byte[] ReadAllBytes()
	{
		// The position is saved and restored so a caller can go on reading or writing where it
		// was.
		long position = Position;
		Position = 0L;
		byte[] array = new byte[Length];
		Read(array, 0, array.Length);
		Position = position;
		return array;
	}

	protected override void Dispose(bool disposing)
	{
		// The base stream is closed first so its handle is released before the delete; a failed
		// delete is swallowed and does not make Dispose throw.
		base.Dispose(disposing);
		if (deleteOnDispose)
		{
			try
			{
				File.Delete(Name);
			}
			catch
			{
			}
		}
	}

	public static string CreateTempFilePath()
	{
		string path = Path.GetTempPath();
		path = Path.Combine(path, StringTable.Get(2013284190));
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		// A fresh GUID gives each call its own file name inside the shared folder.
		Guid guid = Guid.NewGuid();
		string fileName = guid.ToString() + StringTable.Get(2013458049);
		return Path.Combine(path, fileName);
	}
}
