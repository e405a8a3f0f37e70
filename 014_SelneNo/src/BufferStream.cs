using System.IO;
using Newtonsoft.Json;


/// <summary>
/// In-memory byte reader. With OptIn, only buffer, streamPosition and streamSize round-trip through
/// Newtonsoft.Json. The size is kept apart from buffer.Length and may be smaller.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BufferStream : StreamReaderBase
{
    /// <summary>
    /// The memory allocation
    /// </summary>
    [JsonProperty]
    private byte[] buffer;

    /// <summary>
    /// The stream position
    /// </summary>
    [JsonProperty]
    private ulong streamPosition;

    /// <summary>
    /// The stream size
    /// </summary>
    [JsonProperty]
    private ulong streamSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferStream" /> class.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="length">The length.</param>
    public BufferStream(byte[] buffer, ulong length)
    {
        // length is not compared with buffer.Length. Reads stop at streamSize, so length must not
        // exceed the buffer or GetTag indexes past its end.
        SetBuffer(buffer);
        SetStreamSize(length);    
        SetStreamPosition(0);
    }

    /// <summary>
    /// Gets the buffer content.
    /// </summary>
    /// <returns></returns>
    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    /// <summary>
    /// Sets the buffer content.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    public void SetBuffer(byte[] buffer)
    {
        this.buffer = buffer;
    }

    /// <summary>
    /// Gets the stream position.
    /// </summary>
    /// <returns></returns>
    public ulong GetStreamPosition()
    {
        return this.streamPosition;
    }

    /// <summary>
    /// Sets the stream position.
    /// </summary>
    /// <param name="position">The position.</param>
    public void SetStreamPosition(ulong position)
    {
        this.streamPosition = position;
    }

    /// <summary>
    /// Gets the stream size.
    /// </summary>
    /// <returns></returns>
    public ulong GetStreamSize()
    {
        return this.streamSize;
    }

    /// <summary>
    /// Sets the length.
    /// </summary>
    /// <param name="length">The length.</param>
    public void SetStreamSize(ulong length)
    {
        this.streamSize = length;
    }

    /// <summary>
    /// Checks the fields correctness.
    /// </summary>
    /// <returns></returns>
    public override bool IsEndOfData()
    {
        // Returns true whenever a non-empty buffer is set, regardless of position. It returns
        // false only for a null or empty buffer.
        if (this.buffer != null)
        {
            return this.buffer.Length > 0;
        }
        
        return false;
    }

    /// <summary>
    /// Sets the current stream position.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="origin">The origin.</param>
    /// <returns></returns>
    public override int CopyRange(long offset, long origin)
    {
        // Acts as a seek. The result is clamped to [0, streamSize] and the method always returns
        // 0. An unknown origin leaves the position unchanged. When substream is set, the call goes
        // there instead.
        if (this.substream != null)
        {
            return this.substream.CopyRange(offset, origin);
        }

        switch (origin)
        {
            case (int)SeekOrigin.Begin:
                if (offset < 0)
                {
                    this.streamPosition = 0;
                }
                else if ((ulong)offset > this.streamSize)
                {
                    this.streamPosition = this.streamSize;
                }
                else
                {
                    this.streamPosition = (ulong)offset;
                }
                return 0;

            case (int)SeekOrigin.Current:
                if (offset < 0)
                {
                    // -1 - offset equals |offset| - 1 and cannot overflow, even for long.MinValue.
                    // Position 10 with offset -11 clamps to 0. With offset -10 the else branch
                    // runs.
                    if ((ulong)(-1 - offset) >= this.streamPosition)
                    {
                        this.streamPosition = 0;
                    }
                    else
                    {
                        // Adding a negative offset cast to ulong subtracts through unsigned
                        // wraparound. Example: 10 + (ulong)(-10) wraps to 0.
                        this.streamPosition += (ulong)offset;
                    }
                }
                else if (offset > 0)
                {
                    // The sum is formed in long and then compared. Moving past streamSize stops at
                    // streamSize.
                    if ((ulong)(offset + (long)this.streamPosition) > this.streamSize)
                    {
                        this.streamPosition = this.streamSize;
                    }
                    else
                    {
                        this.streamPosition += (ulong)offset;
                    }
                }
                return 0;

            case (int)SeekOrigin.End:
                if (offset > 0)
                {
                    this.streamPosition = this.streamSize;
                }
                else if ((ulong)(-offset) > this.streamSize)
                {
                    this.streamPosition = 0;
                }
                else
                {
                    this.streamPosition = (this.streamSize + (ulong)offset);
                }
                return 0;
        }

        return 0;
    }

    /// <summary>
    /// Gets the current stream position.
    /// </summary>
    /// <returns></returns>
    public override long GetSize()
    {
        // Returns the current position, not streamSize.
        if (this.substream != null)
        {
            return this.substream.GetSize();
        }

        return (long)this.streamPosition;
    }

    /// <summary>
    /// Gets the stream . Returns length.
    /// </summary>
    /// <returns></returns>
    public override ulong GetOffset()
    {
        // Returns streamSize. Unlike the other overrides, it never consults substream.
        return this.streamSize;
    }

    /// <summary>
    /// Gets the next byte.
    /// </summary>
    /// <returns></returns>
    public override int GetTag()
    {
        // Yields the next byte as 0–255 and advances the position. At or past streamSize it
        // returns -1 and does not move.
        ulong pos;
        if (this.substream != null)
        {
            return this.substream.GetTag();
        }
        if (this.streamPosition >= this.streamSize)
        {
            return -1;
        }

        var buffer = this.buffer;

        return buffer[(pos = this.streamPosition++)];
    }

    /// <summary>
    /// Reads the string from location.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="charCount">The character count.</param>
    /// <param name="source">The source.</param>
    /// <returns></returns>
    public override string ReadText(ref string value, int charCount, Stream source)
    {
        // Each byte becomes one char directly, so 0xE9 turns into U+00E9. Reading stops after a
        // '\n' or at streamSize. count excludes the newline, and '\0' is appended only when count
        // < charCount. Example: bytes "ab\n" with charCount 5 yield "ab\n\0" and advance the
        // position by 3.
        if (this.substream != null)
        {
            return this.substream.ReadText(ref value, charCount, source);
        }

        ulong pos = this.streamPosition;
        int count = 0;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        while (pos < this.streamSize)
        {
            sb.Append((char)this.buffer[pos]);
            if (this.buffer[pos] == '\n')
            {
                break;
            }

            pos++;
            count++;
        }

        // Step past the newline so the next read starts after it. At end of data there is nothing
        // to skip.
        if (pos < this.streamSize)
        {
            pos++;
        }

        if (count < charCount)
        {
            sb.Append('\0');
        }

        this.streamPosition = pos;

        value = sb.ToString();
        return value;
    }

    public override bool IsAtEnd()
    {
        if (this.substream != null)
        {
            return this.substream.IsAtEnd();
        }
        
        return (this.streamPosition >= this.streamSize);
    }
}
