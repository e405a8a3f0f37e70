/// <summary>
/// Creates entry readers for segments.
/// </summary>
internal sealed class SegmentFactory : EntityLoader
{
    /// <summary>
    /// Creates a reader at the given offset and reads its first value.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>The reader.</returns>
    protected override HandleStreamReader2 CreateEntry(BitBuffer buffer, long offset)
    {
        HandleStreamReader2 reader = new HandleStreamReader2(buffer, offset);
        // The first value is read at creation, so the returned reader is already past it.
        reader.ReadValue();
        return reader;
    }
}
