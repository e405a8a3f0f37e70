using System;

/// <summary>
/// Represents a base for byte streams.
/// </summary>
internal abstract partial class ByteStreamBase : IDisposable
{
    #region <<Methods>>

    /// <summary>
    /// Determines whether the stream supports seeking.
    /// </summary>
    public abstract bool CanSeek();

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="position">The position.</param>
    public abstract void SetPosition(long position);

    /// <summary>
    /// Reads a value.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="count">The count.</param>
    public abstract long ReadValue(long position, int count);

    /// <summary>
    /// Writes a value.
    /// </summary>
    /// <param name="value">The value.</param>
    public abstract void WriteValue(long value);

    /// <summary>
    /// Releases the resources.
    /// </summary>
    public void Dispose()
    {
        // Dispose just calls Close, so disposing and closing have the same effect.
        Close();
    }

    #endregion
}
