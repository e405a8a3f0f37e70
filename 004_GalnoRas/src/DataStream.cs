using System;

/// <summary>
/// Base class for all streams
/// </summary>
internal abstract class DataStream : IDisposable
{
    /// <summary>
    /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
    /// </summary>
    /// <returns></returns>
    public virtual int ReadByte()
    {
        // A new one-byte buffer is allocated on every call, so derived streams that read byte by
        // byte often may override this.
        byte[] buffer = new byte[1];
        // Read returning 0 marks the end. A byte value lies between 0 and 255, so the -1 result
        // cannot be confused with data.
        if (Read(buffer, 0, 1) == 0)
            return -1;
        return buffer[0];
    }

    /// <summary>
    /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
    /// </summary>
    /// <param name="value"></param>
    public virtual void WriteByte(byte value)
    {
        byte[] array = new byte[1];
        array[0] = value;
        // Routed through Write2, so a derived class only has to implement the block write.
        Write2(array, 0, 1);
    }

    /// <summary>
    /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
    /// Instead of calling this method, ensure that the stream is properly disposed.
    /// </summary>
    public virtual void Close()
    {
        // Dispose(true) releases the resources. Suppressing finalization afterwards stops a
        // finalizer in a derived class from running again for a stream that is already released.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the Stream and optionally releases the managed resources.
    /// </summary>
    public void Dispose()
    {
        // Dispose goes through Close, so an override of Close changes what a using block does.
        // Such an override should call base.Close to keep Dispose(true) running.
        Close();
    }

    /// <summary>
    /// When overridden means Releases the unmanaged resources used by the Stream. You need to override it.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing) { }

    /// <summary>
    /// When overridden means gets a value indicating whether the current stream supports reading. You need to override it.
    /// </summary>
    public abstract bool CanRead();

    /// <summary>
    /// When overridden means gets a value indicating whether the current stream supports writing. You need to override it.
    /// </summary>
    public abstract bool CanWrite();

    /// <summary>
    /// When overridden means gets a value indicating whether the current stream supports seeking. You need to override it.
    /// </summary>
    public abstract bool CanSeek();

    /// <summary>
    /// When overridden means gets the length in bytes of the stream. You need to override it.
    /// </summary>
    public abstract long Length();

    /// <summary>
    /// When overridden means gets the position within the current stream. You need to override it.
    /// </summary>
    public abstract long Position();

    /// <summary>
    /// When overridden means sets the position within the current stream. You need to override it.
    /// </summary>
    /// <param name="value"></param>
    public abstract void SetPosition(long value);

    /// <summary>
    /// When overridden means clears all buffers for this stream and causes any buffered data to be written to the underlying device. You need to override it.
    /// </summary>
    public abstract void Flush2();

    /// <summary>
    /// When overridden means sets the position within the current stream. You need to override it.
    /// </summary>
    /// <param name="offset"></param>
    /// <param name="origin"></param>
    /// <returns></returns>
    public abstract long Seek(long offset, int origin);

    /// <summary>
    /// When overridden means sets the length of the current stream. You need to override it.
    /// </summary>
    /// <param name="value"></param>
    public abstract void TruncateTo(long value);

    /// <summary>
    /// When overridden means reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read. You need to override it.
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public abstract int Read(byte[] buffer, int offset, int count);

    /// <summary>
    /// When overridden means writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written. You need to override it.
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    public abstract void Write2(byte[] buffer, int offset, int count);
}
