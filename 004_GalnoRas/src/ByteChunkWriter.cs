using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Collects written bytes.
/// </summary>
internal sealed class ByteChunkWriter : BlockWriter, IDisposable
{
    /// <summary>
    /// The collected byte chunks
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<Byte[]> chunks = new List<Byte[]>();

    /// <summary>
    /// Determines whether this writer accepts bytes.
    /// </summary>
    /// <returns>
    /// Always <c>true</c>.
    /// </returns>
    public Boolean CanWrite()
    {
        return true;
    }

    /// <summary>
    /// Gets the content type.
    /// </summary>
    /// <returns>
    /// Always <c>null</c>.
    /// </returns>
    public String GetContentType()
    {
        return null;
    }

    /// <summary>
    /// Stores a copy of the given bytes.
    /// </summary>
    /// <param name="buffer">An array of bytes.</param>
    /// <param name="offset">The zero-based byte offset in the array at which to begin copying bytes.</param>
    /// <param name="count">The number of bytes to copy.</param>
    public void Write(Byte[] buffer, Int32 offset, Int32 count)
    {
        // Bytes are copied, so the caller may reuse the buffer once Write returns. A zero count
        // stores an empty chunk. A negative count throws when the array is allocated.
        var chunk = new Byte[count];
        Array.Copy(buffer, offset, chunk, 0, count);
        chunks.Add(chunk);
    }

    /// <summary>
    /// Gets collected bytes.
    /// </summary>
    /// <returns>
    /// Collected bytes.
    /// </returns>
    public Byte[] ToByteArray()
    {
        // Two passes: sum the chunk lengths, then allocate once and copy in write order. Example:
        // chunks of 3 and 5 bytes give an 8-byte array with the second chunk at position 3. With
        // no chunks the result is an empty array.
        Int32 i, j, count, position;
        Int32 size = chunks.Count;

        count = 0;
        for (i = 0; i < size; i++)
        {
            count += chunks[i].Length;
        }

        var buffer = new Byte[count];
        position = 0;
        for (j = 0; j < size; j++)
        {
            var current = chunks[j];
            var length = current.Length;
            Array.Copy(current, 0, buffer, position, length);
            position += length;
        }

        return buffer;
    }

    /// <summary>
    /// Every write is already stored in the chunk list, so there is nothing to flush.
    /// </summary>
    public void Flush()
    {
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // Afterwards the list is null, so a later Write or ToByteArray throws
        // NullReferenceException.
        this.chunks = null;
    }
}
