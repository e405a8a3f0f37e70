internal sealed class StreamReaderBase
{
    protected ReaderBase reader;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="reader">The reader to use.</param>
    public StreamReaderBase(ReaderBase reader)
    {
        // Keeps the given reader as is; no null check is made here.
        this.reader = reader;
    }
}
