/*
 * Adapts a FileInfo to the DocumentSource members, so callers read metadata and open streams
 * without touching the file system directly. Each Open method opens the file through FileInfo and
 * wraps the resulting FileStream in a ReadOnlyStream or a BufferedStreamWriter.
 */
using System;
using System.IO;

/// <summary>
/// Document source backed by a file on disk.
/// </summary>
internal sealed class FileInfoSource : DocumentSource
{
	private readonly FileInfo file;

	/// <summary>
	/// Creates an instance for the specified file.
	/// </summary>
	/// <param name="file">The file.</param>
	public FileInfoSource(FileInfo file)
	{
		this.file = file;
	}

	/// <summary>
	/// FileInfo caches its state when it is first read, so Exists and Length can be stale if the
	/// file changes later and the same instance is reused.
	/// </summary>
	public override bool Exists
	{
		get { return file.Exists; }
	}

	public override string Extension
	{
		get { return file.Extension; }
	}

	public override string GetFilePath()
	{
		return file.FullName;
	}

	public override DateTime LastWriteTime
	{
		get { return file.LastWriteTime; }
	}

	public override string GetDirectory()
	{
		return file.Name;
	}

	/// <summary>
	/// FileInfo.Length throws FileNotFoundException when the file does not exist.
	/// </summary>
	public override long Length
	{
		get { return file.Length; }
	}

	public override ReadOnlyStream OpenStream()
	{
		return new ReadOnlyStream(file.OpenRead());
	}

	public override ReadOnlyStream OpenFile(FileMode mode, FileAccess access)
	{
		return new ReadOnlyStream(file.Open(mode, access));
	}

	public override ReadOnlyStream OpenFileShared(FileMode mode, FileAccess access, FileShare share)
	{
		return new ReadOnlyStream(file.Open(mode, access, share));
	}

	public override BufferedStreamWriter OpenWriter(FileMode mode, FileAccess access)
	{
		return new BufferedStreamWriter(file.Open(mode, access));
	}
}
