/// <summary>
/// Represents a read-only stream that passes reads to the inner stream.
/// </summary>
internal sealed class PassThroughStream : StreamWrapper
{
    #region <<Methods>>

    /// <summary>
    /// Reads bytes from the inner stream.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    public override int Read(byte[] buffer, int offset, int count)
    {
        // Reads are forwarded unchanged, with no buffering and no counting.
        return innerStream.Read(buffer, offset, count);
    }

    #endregion

    #region <<Properties>>

    /// <summary>
    /// Gets a value indicating whether the stream can be read.
    /// </summary>
    public override bool CanRead
    {
        get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether the stream can be written.
    /// </summary>
    public override bool CanWrite
    {
        // Writing is always reported as unsupported, whatever the inner stream allows.
        get { return false; }
    }

    #endregion
}
