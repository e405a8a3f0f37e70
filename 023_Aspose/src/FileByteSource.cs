/// <summary>
/// Provides a byte buffer read from a file.
/// </summary>
[ArrayLayout(ClassKind.Class)]
internal sealed class FileByteSource : ByteSourceProvider
{
    /// <summary>
    /// The file path.
    /// </summary>
    private readonly string filePath;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileByteSource"/> class.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    [ConstructorMarker]
    public FileByteSource(string filePath)
    {
        // The path is stored without any check; problems surface only when a buffer is opened.
        this.filePath = filePath;
    }

    /// <summary>
    /// Gets the file path.
    /// </summary>
    [Length]
    public string FilePath
    {
        get
        {
            return this.filePath;
        }
    }

    /// <inheritdoc />
    public override bool IsInMemory
    {
        get
        {
            // The data always comes from disk; CreateBuffer opens the file again on every call.
            return false;
        }
    }

    /// <summary>
    /// Opens the file as a byte buffer.
    /// </summary>
    /// <returns>The byte buffer.</returns>
    public override ByteBuffer CreateBuffer()
    {
        return TempFileStream.Open(this.filePath);
    }
}
