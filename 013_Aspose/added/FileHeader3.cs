/// <summary>
/// Base of the records of a metafile; a record is built from the header read before it.
/// </summary>
internal abstract class FileHeader3
{
    protected FileHeader3()
    {
    }

    protected FileHeader3(FileHeader3 source)
    {
    }

    /// <summary>
    /// The base holds no fields, so any other record equals it here; subclasses compare their own fields.
    /// </summary>
    protected bool IsEqualTo(FileHeader3 other)
    {
        return other != null;
    }

    /// <summary>
    /// Same as <see cref="IsEqualTo"/>.
    /// </summary>
    protected bool d(FileHeader3 other)
    {
        return this.IsEqualTo(other);
    }
}
