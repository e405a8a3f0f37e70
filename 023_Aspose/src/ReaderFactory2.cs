/// <summary>
/// Creates readers for the supported source kinds.
/// </summary>
internal static class ReaderFactory2
{
    #region Methods

    /// <summary>
    /// Creates a stream based reader.
    /// </summary>
    /// <param name="source">The source to read from.</param>
    /// <returns>A new reader instance.</returns>
    public static Reader CreateReader(ReaderSource2 source)
    {
        // The overload is chosen by the argument's compile-time type, so a ReaderSource2 always
        // gets a StreamReader.
        return new StreamReader(source);
    }

    /// <summary>
    /// Creates a buffer based reader.
    /// </summary>
    /// <param name="source">The source to read from.</param>
    /// <returns>A new reader instance.</returns>
    public static Reader CreateReader(ReaderSource source)
    {
        return new BufferReader(source);
    }

    #endregion Methods
}
