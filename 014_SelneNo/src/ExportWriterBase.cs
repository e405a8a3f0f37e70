/// <summary>
/// Base of writers bound to a writer state.
/// </summary>
internal abstract class ExportWriterBase
{
    /// <summary>
    /// The writer state.
    /// </summary>
    protected readonly WriterState context;

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public abstract uint GetVersion();

    /// <summary>
    /// Writes the data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public abstract void WriteTo(BinaryStreamWriter2 writer);

    protected ExportWriterBase(WriterState context)
    {
        this.context = context;
    }
}
