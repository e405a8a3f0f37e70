using System.Linq;
using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>
/// For reading byte stuffed compressed data, bits are presumed to occur from
/// the MSB to the LSB (Left to Right) and from the byte[0] onward.
/// </summary>
internal sealed class BitStreamReader4 : IByteSink
{
    private readonly StreamContainer stream;
    private IBlockWriter[] outputArray;
    private byte[] buffer;
    private int position;
    private int bufferEnd;
    private uint accumulator;
    private int bitCount;
    private int nextMarkerPosition;
    public BitStreamReader4(StreamContainer stream)
    {
        this.stream = stream;
        // The buffer is fixed at 40000 bytes. position, bufferEnd and nextMarkerPosition index
        // into it, and FillBuffer rebases them whenever it compacts the buffer.
        buffer = new byte[40000];
        position = 0;
        bufferEnd = 0;
    }

    public void WriteBlocks(IBlockWriter[] outputArray) => this.outputArray = outputArray;

    public void WriteBytes(int compNum, byte[] pixNeighbors, int offset, int advance, int count)
    {
    }

    /// <summary>
    /// Forwards to the writer at index compNum in the array given to WriteBlocks. WriteBlocks must
    /// be called first, or outputArray is null.
    /// </summary>
    public void __n6dfcce25ce558600ebefba8b(int compNum, byte[] pixNeighbors, int offset, int advance, int count) => outputArray[compNum].__nfec8c191934af4ad548029ef(pixNeighbors, offset, advance, count);

    /// <summary>
    /// Passes only when the reader stands on an 0xFF byte, after consuming at most one more bit,
    /// and no set bits remain in the accumulator.
    /// </summary>
    public void Flush()
    {
        if (buffer[position] != 0xFF)
        {
            ReadBit();
            if (buffer[position] != 0xFF)
            {
                throw new FrameworkException("Marker EOI was not found.");
            }
        }

        if (accumulator != 0)
        {
            throw new FrameworkException("Marker EOI was not found.");
        }
    }
    public int GetRemainingBytes()
    {
        var numBytesUsed = GetBytesUsed();
        return bufferEnd - numBytesUsed;
    }

    /// <summary>
    /// numBits should be 1 to 24, because a refill only guarantees 24 bits. Bits come from the top
    /// of the accumulator, so reading 3 bits of 0xA0000000 gives 5.
    /// </summary>
    public int ReadBits(int numBits)
    {
        if (bitCount < numBits)
        {
            EnsureBits();
            if (bitCount < numBits)
            {
                throw new FrameworkException("Insufficient bits in stream for read operation.");
            }
        }
        var bits = accumulator >> (32 - numBits);
        SkipBits(numBits);
        return (int)bits;
    }
    public bool ReadBit()
    {
        if (bitCount <= 0)
        {
            EnsureBits();
        }
        var bit = (accumulator & 0x80000000u) != 0;
        SkipBits(1);
        return bit;
    }
    public int PeekByte()
    {
        if (bitCount < 8)
        {
            EnsureBits();
        }
        return (int)(accumulator >> 24);
    }
    /// <summary>
    /// Counts the 0 bits before the first 1 and consumes that 1 as well. Bits 0001 return 3 and use
    /// 4 bits.
    /// </summary>
    public int ReadUnaryCode()
    {
        var wNbits = CountLeadingZeros();
        if (wNbits >= 0)
        {
            SkipBits(wNbits + 1);
            return wNbits;
        }
        else
        {
            // All 16 peeked bits were zero. Drop 15 of them and read the rest one bit at a time,
            // so the 16th zero makes the count 16.
            SkipBits(15);
            var wNbits2 = 15;
            while (!ReadBit())
            {
                wNbits2++;
            }
            return wNbits2;
        }
    }

    /**
    * This method reads the requested number of bits where the maximum number of
    * bits is 32.
    *
    * @param bitsToRead
    *          The number of bits to read which can be 0 to 32.
    * @return The int value read in from the stream.
    */
    public int ReadLongBits(int bitsToRead)
    {
        if (bitsToRead <= 24)
        {
            return ReadBits(bitsToRead);
        }
        else
        {
            // The high part is read first. For 28 bits, 4 bits are shifted left by 24 and added to
            // the next 24. A 32-bit result with its top bit set comes back negative.
            return (ReadBits(bitsToRead - 24) << 24) + ReadBits(24);
        }
    }

    /**
     * This method discards the number of bits read in from the stream.
     * These bits have already been accounted for in the EnsureBits method.
     */
    public void SkipBits(int numBits)
    {
        // Nothing is checked here. Callers must already have loaded at least numBits bits.
        bitCount -= numBits;
        accumulator <<= numBits;
    }

    private void FillBuffer()
    {
        var numBytesInBuffer = (bufferEnd - position);
        // Compacts and refills only when 64 or fewer unread bytes remain.
        if (numBytesInBuffer > 64)
        {
            return;
        }

        // discard the bytes up to the current byte. This corresponds
        // to flushing out the bytes which have been read.
        for (var i = 0; i < numBytesInBuffer; i++)
        {
            buffer[i] = buffer[position + i];
        }
        bufferEnd -= position;
        nextMarkerPosition -= position;
        position = 0;
        // After the shift, bufferEnd equals numBytesInBuffer, so the requested count is exactly
        // the free space at the end. Read may return fewer bytes.
        var newbytes = stream.Read(buffer, bufferEnd, buffer.Length - numBytesInBuffer);

        bufferEnd += newbytes;
    }

    private void EnsureBits()
    {
        // is there space to append any more bytes to the accumulator
        if (FastFillAccumulator())
        {
            return;
        }

        // fetch some more bytes.
        FillBuffer();

        do
        {
            // do we have any more bytes to read or are we at the end of the read
            // buffer
            if (position >= bufferEnd)
            {
                if (bitCount <= 0)
                {
                    throw new FrameworkException("Insufficient bits in stream for read operation.");
                }
                else
                {
                    // we can have last byte marked to not pack to 0xff,
                    // 0x00 stuffed bytes, in this case pad with zeros.
                    return;
                }
            }

            var thisByte = (uint)(buffer[position]);

            // were we able to read in an OxFF?, if so then we need to peek
            // ahead. Either we have an 0x00 stuffed byte or the byte is
            // part of a marker. Either way if there is a marker then the
            // buffer is ended and we are at the end of our compressed byte
            // stream
            if (thisByte == 0xff)
            {
                // An 0xFF at the buffer end, or followed by a byte with its high bit set, starts a
                // marker. Reading stops there and the held bits are zero-padded, unless no bits
                // are held at all.
                if ((position == bufferEnd - 1) || (buffer[position + 1] & 0x80) != 0)
                {
                    if (bitCount <= 0)
                    {
                        throw new FrameworkException("Insufficient bits in stream for read operation.");
                    }
                    else
                    {
                        return;
                    }
                }
            }

            accumulator |= thisByte << (24 - bitCount);
            position++;
            bitCount = bitCount + 8;

            // if this byte was an OxFF then we know we had a 0x00 stuffed
            // behind, which indicates the 0x00 needs to be dropped.
            if (thisByte == 0xff)
            {
                // Counting one bit fewer makes the next byte overlap this one by a bit. That drops
                // its high bit, which is 0 here. So 0xFF then 0x3A yields 15 bits, not 16.
                bitCount--;
            }
        } while (bitCount < 24);

        // search forward for the next OxFF. We have to search for this
        // because we have read the bits in the accumulator in 8s but we
        // need to pack any OxFFs and discard the 0x00 stuffed bytes.
        nextMarkerPosition = FindNextFf();
    }

    /**
     * This method finds the next 0xFF byte starting from the current
     * byte in the compressed buffer. This method is used by the
     * EnsureBits() method.
     */
    private int FindNextFf()
    {
        int rv = position;
        for (; rv < bufferEnd; rv++)
        {
            if (buffer[rv] == 0xff)
            {
                break;
            }
        }
        return rv;
    }

    /// <summary>
    /// Looks at the top 16 bits only. A result of -1 means all 16 are zero.
    /// </summary>
    private int CountLeadingZeros()
    {

        if (bitCount < 16)
        {
            EnsureBits();
        }

        var i = accumulator;
        for (var j = 0; j < 16; j++)
        {
            if ((i & 0x80000000u) != 0)
            {
                return j;
            }
            i = i << 1;
        }
        return -1;
    }

    /// <summary>
    /// Walks back over bytes still unread in the accumulator, counting 7 bits for an 0xFF and 8
    /// otherwise. A partly read byte counts as used. Example: position 10, bitCount 12, no 0xFF
    /// gives 9.
    /// </summary>
    private int GetBytesUsed()
    {
        // We compute the bytes used based on the fact that
        // 0xff bytes are packed and the 0x00 bytes are discarded.
        int numBytesUsed = bitCount;
        int i;
        for (i = position; i > 0; i--)
        {
            var n = buffer[i - 1] == 0xff ? 7 : 8;
            if ((numBytesUsed -= n) < 0)
            {
                break;
            }
        }
        return i;
    }

    // if return value is false
    // then not enough bytes are available in buffer
    private bool FastFillAccumulator()
    {
        bool wAckumIsFull = true;
        // Takes the fast path only when the four bytes at position lie before the next 0xFF, so
        // none needs unstuffing. nextMarkerPosition starts at 0, so the first fill always takes
        // the slow path.
        if (position < (nextMarkerPosition - 3))
        {
            accumulator |= ReadUInt32At(position) >> bitCount;
            // Only whole bytes are counted. With bitCount 10, the reader advances 2 bytes and
            // bitCount becomes 26. Partial bits of the following byte, already ORed in, match what
            // that byte adds later.
            var bytesToAdd = ((32 - bitCount) >> 3);
            position += bytesToAdd;
            bitCount += bytesToAdd * 8;
            wAckumIsFull = true;
            return wAckumIsFull;
        }
        else
        {
            return false;
        }
    }
    private uint ReadUInt32At(int pos) => (uint)(buffer[pos] << 24 | buffer[pos + 1] << 16 | buffer[pos + 2] << 8 | buffer[pos + 3]);
}
