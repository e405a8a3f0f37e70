/// <summary>
/// Reads whole blocks from the underlying stream into the buffer.
/// </summary>
internal sealed class StreamBlockReader2 : BitReader3
{
    /// <summary>
    /// Reads the next block.
    /// </summary>
    /// <returns>The block result with the count of bytes read.</returns>
    protected override LayerEntry4 ReadBlock()
    {
        // The whole buffer is filled from offset 0, with no length-prefix byte; a short or zero
        // read is passed through as the byte count.
        int bytesRead = GetStream().Read(GetBuffer(), 0, GetBuffer().Length);
        LayerEntry4 result = new LayerEntry4() { Enabled = true, Index = bytesRead };
        return result;
    }
}
