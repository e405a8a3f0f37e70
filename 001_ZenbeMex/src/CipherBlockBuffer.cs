/*
 * Gathers written bytes into a one-block buffer and runs each full block through a CbcBlockMode
 * built over the given decoder, discarding the intermediate outputs into the buffer. A block is
 * only processed once more input arrives after it, so Read always has a final block to pad, by
 * zero fill or through the padding channel, and to process. Read returns the first macSize bytes
 * of that last output and ends with Flush, which clears the buffer, resets the offset and calls
 * Advance on the mode. SetSink also flushes before initializing the mode.
 */
using System;

internal sealed class CipherBlockBuffer : IStreamWriter
{
    /// <summary>
    /// The default size is half a block in bits: a 16-byte block gives 16*8/2 = 64 bits, so macSize
    /// is 8 bytes.
    /// </summary>
    public CipherBlockBuffer(IStreamDecoder d) : this(d, d.Size() * 8 / 2, null)
    {
    }

    public CipherBlockBuffer(IStreamDecoder d, IBufferChannel e) : this(d, d.Size() * 8 / 2, e)
    {
    }

    public CipherBlockBuffer(IStreamDecoder d, int e) : this(d, e, null)
    {
    }

    public CipherBlockBuffer(IStreamDecoder d, int e, IBufferChannel x)
    {
        // The size is given in bits and must be whole bytes because macSize is e / 8; for example,
        // 60 throws.
        if (e % 8 != 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1246157560));
        }
        this.blockMode = new CbcBlockMode(d);
        this.padding = x;
        this.macSize = e / 8;
        this.buffer = new byte[d.Size()];
        this.bufferOffset = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string ReadText()
    {
        return ((IStreamDecoder)this.blockMode).AlgorithmName();
    }

    public void SetSink(ICipherParameters2 d)
    {
        this.Flush();
        ((IStreamDecoder)this.blockMode).Initialize(true, d);
    }

    public int GetPosition()
    {
        return this.macSize;
    }

    public void WriteByte(byte d)
    {
        if (this.bufferOffset == this.buffer.Length)
        {
            ((IStreamDecoder)this.blockMode).ProcessBlock(this.buffer, 0, this.buffer, 0);
            this.bufferOffset = 0;
        }
        byte[] array = this.buffer;
        int num = this.bufferOffset;
        this.bufferOffset = num + 1;
        array[num] = d;
    }

    public void Write(byte[] d, int e, int x)
    {
        if (x < 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1247080686));
        }
        int num = this.blockMode.Size();
        int num2 = num - this.bufferOffset;
        // The test is strictly greater, so input that exactly fills the buffer stays unprocessed.
        // With a 16-byte block, offset 10 and x = 30: 6 bytes complete and process the buffer, 16
        // are processed straight from d, and the last 8 are copied in, leaving offset 8.
        if (x > num2)
        {
            Array.Copy(d, e, this.buffer, this.bufferOffset, num2);
            ((IStreamDecoder)this.blockMode).ProcessBlock(this.buffer, 0, this.buffer, 0);
            this.bufferOffset = 0;
            x -= num2;
            e += num2;
            while (x > num)
            {
                ((IStreamDecoder)this.blockMode).ProcessBlock(d, e, this.buffer, 0);
                x -= num;
                e += num;
            }
        }
        Array.Copy(d, e, this.buffer, this.bufferOffset, x);
        this.bufferOffset += x;
    }

    public int Read(byte[] d, int e)
    {
        int num = this.blockMode.Size();
        // Without a padding channel, the rest of the block is zero-filled. With one, a full buffer
        // is processed first, so the channel pads a fresh block from offset 0.
        if (this.padding == null)
        {
            while (this.bufferOffset < num)
            {
                byte[] array = this.buffer;
                int num2 = this.bufferOffset;
                this.bufferOffset = num2 + 1;
                array[num2] = 0;
            }
        }
        else
        {
            if (this.bufferOffset == num)
            {
                ((IStreamDecoder)this.blockMode).ProcessBlock(this.buffer, 0, this.buffer, 0);
                this.bufferOffset = 0;
            }
            this.padding.Read(this.buffer, this.bufferOffset);
        }
        ((IStreamDecoder)this.blockMode).ProcessBlock(this.buffer, 0, this.buffer, 0);
        // d must have room for macSize bytes starting at e.
        Array.Copy(this.buffer, 0, d, e, this.macSize);
        this.Flush();
        return this.macSize;
    }

    public void Flush()
    {
        Array.Clear(this.buffer, 0, this.buffer.Length);
        this.bufferOffset = 0;
        this.blockMode.Advance();
    }

    private byte[] buffer;

    private int bufferOffset;

    private IStreamChain blockMode;

    private IBufferChannel padding;

    private int macSize;
}
