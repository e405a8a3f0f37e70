using System;
using System.IO;

/// <summary>
/// Represents a named file and it's path.
/// </summary>
public class FileDescriptor
{
    /// <summary>
    /// Name of the file.
    /// </summary>
    private string name;

    /// <summary>
    /// Name of the file extension.
    /// </summary>
    private string extension;

    /// <summary>
    /// File source.
    /// </summary>
    private BlobSourceBase source;

    /// <summary>
    /// Length of the file.
    /// </summary>
    private long size;

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="path">Path to the file.</param>
    public FileDescriptor(BlobSourceBase path) : this(null, null, path, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="extension">Name of the extension.</param>
    /// <param name="path">Path to the file.</param>
    public FileDescriptor(string extension, BlobSourceBase path) : this(null, extension, path, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="extension">Name of the extension.</param>
    /// <param name="path">Path to the file.</param>
    /// <param name="length">Length of the file.</param>
    public FileDescriptor(string extension, BlobSourceBase path, long length) : this(null, extension, path, length)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="fName">The file.</param>
    public FileDescriptor(FileInfo fName) : this(fName.Name, fName.Extension.TrimStart('.'), new FilePathSource(fName.FullName), 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="name">Name of the file.</param>
    /// <param name="extension">Name of the extension.</param>
    /// <param name="path">Path to the file.</param>
    private FileDescriptor(string name, string extension, BlobSourceBase path) : this(name, extension, path, 0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the FileDescriptor class.
    /// </summary>
    /// <param name="name">Name of the file.</param>
    /// <param name="extension">Name of the extension.</param>
    /// <param name="path">Path to the file.</param>
    /// <param name="length">Length of the file.</param>
    private FileDescriptor(string name, string extension, BlobSourceBase path, long length)
    {
        // All public constructors funnel here; only the FileInfo overload supplies a name, so
        // GetFileName returns null for every other one, and size stays 0 unless the length
        // overload is used.
        this.size = length;
        // Name and extension are lowercased with the current culture and null stays null; a
        // FileInfo for "Report.PDF" yields name "report.pdf" and extension "pdf", with the leading
        // dot trimmed.
        this.name = ((name != null) ? name.ToLower() : name);
        this.extension = ((extension != null) ? extension.ToLower() : null);
        this.source = path;
    }

    /// <summary>
    /// Gets the name of the file.
    /// </summary>
    public string GetFileName()
    {
        return name;
    }

    /// <summary>
    /// Gets the name of the file extension.
    /// </summary>
    public string GetExtension()
    {
        return extension;
    }

    /// <summary>
    /// Gets the source of the file.
    /// </summary>
    public BlobSourceBase GetSource()
    {
        return this.source;
    }

    /// <summary>
    /// Gets the length of the file.
    /// </summary>
    public long GetSize()
    {
        // Zero does not prove an empty file, since the FileInfo overload never reads the length.
        return this.size;
    }
}
