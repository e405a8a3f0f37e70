using SelneNo;

/// <summary>
/// Bit Input Stream
/// </summary>
internal sealed class BitStreamReader2
{
    /// <summary>
    /// Map array.
    /// </summary>
    private static readonly byte[] bitMasks;

    /// <summary>
    /// This is the underlying input stream.
    /// </summary>
    private readonly StreamContainer streamContainer;

    /// <summary>
    /// Variable containing unprocessed part of the current byte.
    /// </summary>
    private int currentByte;

    /// <summary>
    /// Number of bits already read from the current byte.
    /// </summary>
    private int bitPosition = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStreamReader2"/> class.
    /// </summary>
    public BitStreamReader2(StreamContainer streamContainer)
    {
        this.streamContainer = streamContainer;
        // -1 means no byte is buffered, so the next ReadBits fetches one.
        this.bitPosition = -1;
    }

    /// <summary>
    /// Reads a series of bytes from the current stream.
    /// </summary>
    /// <param name="buffer">The buffer to read into.</param>
    /// <param name="offset">The byte offset in buffer at which to begin reading.</param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <returns>The total number of bytes read into the buffer.</returns>
    public int ReadBytes(System.Collections.Generic.IList<byte> buffer, int offset, int count)
    {
        // Unread bits of the current byte are discarded, so byte reads always start on a byte
        // boundary.
        this.ResetBitPosition();
        return ArrayUtils.bpqv(this.streamContainer.Stream, buffer, offset, count);
    }
    
    /// <summary>
    /// Reads the bits.
    /// </summary>
    /// <param name="count">Number of bits to read.</param>
    /// <returns>Unsigned integer containing bits.</returns>
    public int ReadBits(int count)
    {
        var data = 0;
        var current = 0;

        // A count of zero or less reads nothing and returns 0.
        while (count > 0)
        {
            if ((this.bitPosition < 0) || 
                (this.bitPosition >= 8))
            {
                // The position is set before the end check. At end of stream an
                // EndOfStreamException is thrown and any bits already gathered are lost.
                this.currentByte = this.streamContainer.ReadByte();
                this.bitPosition = 0;
                // end of stream
                if (this.currentByte == -1)
                    throw new System.IO.EndOfStreamException();
            }

            // Takes either the rest of the current byte or the remaining count. For example, 12
            // bits from fresh bytes take 8 from the first byte and 4 from the second, and the
            // second byte's bits land at positions 8–11.
            var shift = this.bitPosition + count - 8 > 0 ? 8 - this.bitPosition : 
                count;
            // Bits come from the low end of the current byte and are packed into the result from
            // bit 0 upward.
            data = data | ((this.currentByte & bitMasks[shift - 1]) << current);
            current += shift;
            this.bitPosition += shift;

            // if we already followed the value to the end of current byte - force to read new on the next call
            if (this.bitPosition < 8)
                this.currentByte >>= shift;

            count -= shift;
        }

        return data;
    }

    /// <summary>
    /// Resets the read state.
    /// </summary>
    public void ResetBitPosition()
    {
        // skip the data until the end of current byte to force to read new on the next call
        this.bitPosition = -1;
    }
}
