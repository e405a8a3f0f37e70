using System.IO;

/// <summary>
/// Represents a file based source of bytes.
/// </summary>
internal sealed class FileStreamSource : ByteSourceBase
{
	private string filePath;

	/// <summary>
	/// The parameterless constructor leaves filePath null; OpenRead would then fail in
	/// File.OpenRead.
	/// </summary>
	private FileStreamSource()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FileStreamSource"/> class.
	/// </summary>
	/// <param name="filePath">A path to the file.</param>
	public FileStreamSource(string filePath)
	{
		this.filePath = filePath;
	}

	/// <summary>
	/// Returns an instance of a file path.
	/// </summary>
	public string GetFilePath()
	{
		return this.filePath;
	}

	public void SetFilePath(string value)
	{
		this.filePath = value;
	}

	/// <summary>
	/// Opens file for read and returns the oppened stream.
	/// </summary>
	/// <returns>The openned stream.</returns>
	public override Stream OpenRead()
	{
		return File.OpenRead(this.filePath);
	}

	/// <summary>
	/// Returns the copy of the object.
	/// </summary>
	/// <returns>The copy of the object.</returns>
	public override object Copy()
	{
		// The copy shares only the path, so the original and the copy open separate streams.
		return new FileStreamSource(this.filePath);
	}
}
