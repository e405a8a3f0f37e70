/*
 * Computes a fixed-length code over a byte stream by passing it block by block through an
 * OutputFeedbackMode cipher. Attach resets state and initializes the cipher. WriteByte and
 * WriteBytes fill a one-block buffer and transform each full block into output. ReadBytes pads the
 * last block, transforms it, runs ProduceKeystream on output, copies macSize bytes to the caller
 * and resets, so the next message starts clean. A full buffer is transformed only once more data
 * arrives, so the final block always goes through the padding step in ReadBytes.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BlockCipherWriter : ITextStream
{
    /// <summary>
    /// The default code length is half the hash size in bits: a hash size of 8 gives 32 bits, so
    /// macSize is 4 bytes.
    /// </summary>
    public BlockCipherWriter(IHashSource source)
        : this(source, 8, source.GetHashSize() * 8 / 2, null)
    {
    }

    public BlockCipherWriter(IHashSource source, IPayloadWriter padding)
        : this(source, 8, source.GetHashSize() * 8 / 2, padding)
    {
    }

    public BlockCipherWriter(IHashSource source, int feedbackBits, int macBits)
        : this(source, feedbackBits, macBits, null)
    {
    }

    public BlockCipherWriter(IHashSource source, int feedbackBits, int macBits, IPayloadWriter padding)
    {
        // macBits must be a whole number of bytes, because macSize is kept in bytes.
        if (macBits % 8 != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077769341));
        }
        this.output = new byte[source.GetHashSize()];
        this.cipher = new OutputFeedbackMode(source, feedbackBits);
        this.padding = padding;
        this.macSize = macBits / 8;
        this.buffer = new byte[this.cipher.GetHashSize()];
        this.bufferOffset = 0;
    }

    [SpecialName]
    public string ReadText()
    {
        return this.cipher.GetAlgorithmName();
    }

    /// <summary>
    /// Flush runs before Initialize so that bytes buffered under earlier parameters do not carry
    /// into the new message.
    /// </summary>
    public void Attach(ICipherParameters parameters)
    {
        this.Flush();
        this.cipher.Initialize(true, parameters);
    }

    public int GetPosition()
    {
        return this.macSize;
    }

    public void WriteByte(byte value)
    {
        if (this.bufferOffset == this.buffer.Length)
        {
            this.cipher.Transform(this.buffer, 0, this.output, 0);
            this.bufferOffset = 0;
        }
        byte[] array = this.buffer;
        int num = this.bufferOffset;
        this.bufferOffset = num + 1;
        array[num] = value;
    }

    public void WriteBytes(byte[] data, int offset, int count)
    {
        if (count < 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076847602));
        }
        int blockSize = this.cipher.GetHashSize();
        int processed = 0;
        // length is the free space left in the buffer. Example with a block of 8, bufferOffset 3
        // and count 20: 5 bytes fill the buffer and it is transformed, one 8-byte block is
        // transformed straight from data, and the last 7 bytes are buffered, leaving bufferOffset
        // at 7.
        int length = blockSize - this.bufferOffset;
        if (count > length)
        {
            Array.Copy(data, offset, this.buffer, this.bufferOffset, length);
            processed += this.cipher.Transform(this.buffer, 0, this.output, 0);
            this.bufferOffset = 0;
            count -= length;
            offset += length;
            // The test is strictly greater than, so an exact final block stays in the buffer for
            // padding and transformation in ReadBytes.
            while (count > blockSize)
            {
                processed += this.cipher.Transform(data, offset, this.output, 0);
                count -= blockSize;
                offset += blockSize;
            }
        }
        Array.Copy(data, offset, this.buffer, this.bufferOffset, count);
        this.bufferOffset += count;
    }

    public int ReadBytes(byte[] target, int offset)
    {
        int blockSize = this.cipher.GetHashSize();
        // With no padding writer, the rest of the block is filled with zeros; otherwise FillZeros
        // receives the buffer and the current offset.
        if (this.padding == null)
        {
            while (this.bufferOffset < blockSize)
            {
                byte[] array = this.buffer;
                int num = this.bufferOffset;
                this.bufferOffset = num + 1;
                array[num] = 0;
            }
        }
        else
        {
            this.padding.FillZeros(this.buffer, this.bufferOffset);
        }
        this.cipher.Transform(this.buffer, 0, this.output, 0);
        this.cipher.ProduceKeystream(this.output);
        Array.Copy(this.output, 0, target, offset, this.macSize);
        this.Flush();
        return this.macSize;
    }

    public void Flush()
    {
        Array.Clear(this.buffer, 0, this.buffer.Length);
        this.bufferOffset = 0;
        this.cipher.ResetBuffers();
    }

    private byte[] output;

    private byte[] buffer;

    private int bufferOffset;

    private OutputFeedbackMode cipher;

    private IPayloadWriter padding;

    private int macSize;
}
