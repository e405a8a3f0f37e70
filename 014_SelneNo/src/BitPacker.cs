/*
 * Packs variable-length codes into a byte buffer, most significant bit first, and hands filled
 * bytes to an IAdvancedBufferProcessor. currentBit counts the free bits left in the byte at
 * byteOffset, and 8 means that byte is untouched. WriteBits flushes once fewer than three bytes of
 * headroom remain below bufferLimit. FlushRow flushes and then ends the row on the processor.
 */
using System;
using SelneNo;

/// <summary>
/// Provides bit writing methods.
/// </summary>
internal sealed class BitPacker : BitReader4, IResettable
{
    private readonly IAdvancedBufferProcessor processor;
    private readonly byte[] buffer;
    private readonly int bufferLimit;
    private int currentBit;
    ///<inheritdoc/>
    public void AdvanceByte()
    {
        // Only a partly filled byte is skipped. At a byte boundary the call does nothing, so
        // alignment never adds an empty byte.
        if (this.currentBit != 8)
        {
            byteOffset++;
            currentBit = 8;
        }
    }

    ///<inheritdoc/>
    public void FlushRow()
    {
        FlushData();
        processor.FinishRow();
    }

    ///<inheritdoc/>
    public void Reset()
    {
        Array.Clear(this.buffer, 0, this.buffer.Length);

        currentBit = 8;
        Reset3();
    }

    ///<inheritdoc/>
    public void WriteBits(ChannelTriplet codeDefinition)
    {
        int numOfBits = codeDefinition.GetFirst();
        int code = codeDefinition.GetSecond();

        // Example: writing 5 bits when currentBit is 3 puts the top 3 code bits (code >> 2) into
        // this byte, then moves to a fresh byte with 2 bits still to write.
        while (numOfBits > this.currentBit)
        {
            this.buffer[this.byteOffset] |= (byte)(code >> (numOfBits - this.currentBit));
            numOfBits -= this.currentBit;
            this.byteOffset += 1;
            this.currentBit = 8;
        }

        // The remaining bits are masked and shifted up to sit just below the bits already used.
        // For example, 2 bits into a fresh byte shift left by 8 - 2 = 6.
        this.buffer[CheckBufferIndexBound()] |=
            (byte)((code & BitMasks.arsn()[numOfBits]) << (this.currentBit - numOfBits));

        this.currentBit -= numOfBits;

        if (this.currentBit == 0)
        {
            this.byteOffset += 1;
            this.currentBit = 8;
        }

        if (this.byteOffset + 3 > this.bufferLimit)
        {
            FlushData();
        }
    }

    private void FlushData()
    {
        if (byteOffset > 0)
        {
            processor.ProcessBuffer(this.buffer, byteOffset);

            // When the last byte is only partly filled, it is left out of the count handed to the
            // processor. It moves to index 0 so it can keep collecting bits.
            if (this.currentBit == 8)
            {
                Array.Clear(this.buffer, 0, this.buffer.Length);
            }
            else
            {
                buffer[0] = buffer[CheckBufferIndexBound()];
                Array.Clear(this.buffer, 1, this.buffer.Length - 1);
            }

            this.byteOffset = 0;
        }
    }

    private int CheckBufferIndexBound()
    {
        return this.byteOffset > this.buffer.Length - 1 ? this.buffer.Length - 1 : this.byteOffset;
    }
}
