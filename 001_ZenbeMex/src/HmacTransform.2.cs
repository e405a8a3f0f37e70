/*
 * Computes an HMAC over a wrapped digest stream. Attach derives inner and outer padded keys from a
 * KeyParameter and primes the digest with the inner pad; WriteByte and WriteBytes feed message
 * data; ReadBytes finishes the inner hash, hashes it after the outer pad, writes the tag and
 * re-primes for the next message. When the digest implements INodeCloner, snapshots taken in
 * Attach replace re-hashing the pads.
 */
using System;

internal sealed class HmacTransform : ITextStream
{
    private readonly IByteStream digest;
    private readonly int digestSize;
    private readonly int blockLength;
    private INodeCloner ipadState;
    private INodeCloner opadState;
    private readonly byte[] inputPad;
    private readonly byte[] outputBuf;

    public HmacTransform(IByteStream stream)
        : this(stream, stream.GetCapacity())
    {
    }

    /// <summary>
    /// Rejects block sizes below 16; outputBuf holds the outer pad followed by room for the inner
    /// hash.
    /// </summary>
    public HmacTransform(IByteStream stream, int blockSize)
    {
        if (blockSize < 16)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077768918),
              StringTable2.Lookup(-2077768886));
        }

        this.digest = stream;
        this.digestSize = stream.GetPosition();
        this.blockLength = blockSize;

        this.inputPad = new byte[blockSize];
        this.outputBuf = new byte[blockSize + this.digestSize];
    }

    public string ReadText()
    {
        return this.digest.GetText() + StringTable2.Lookup(-2077768889);
    }

    public IByteStream InnerStream()
    {
        return this.digest;
    }

    public void Attach(ICipherParameters parameters)
    {
        this.digest.Flush();

        KeyParameter keyParameter = (KeyParameter)parameters;
        int keyLength = keyParameter.GetLength();
        byte[] key;

        // A key longer than the block is replaced by its digest, so only digestSize key bytes
        // remain.
        if (keyLength > this.blockLength)
        {
            key = keyParameter.GetKey();
            this.digest.WriteChunk(key, 0, keyLength);
            this.digest.ReadInto(this.inputPad, 0);
            keyLength = this.digestSize;
        }
        else
        {
            keyParameter.GetKey(this.inputPad, 0, keyLength);
        }

        // Zero-fills the rest of the block, then copies it before any XOR so both pads start from
        // the same padded key.
        Array.Clear(this.inputPad, keyLength, this.blockLength - keyLength);
        Array.Copy(this.inputPad, 0, this.outputBuf, 0, this.blockLength);

        // 0x36 and 0x5C are the standard HMAC inner and outer pad bytes.
        XorPad(this.inputPad, this.blockLength, 0x36);
        XorPad(this.outputBuf, this.blockLength, 0x5C);

        INodeCloner cloner = this.digest as INodeCloner;

        if (cloner != null)
        {
            // The outer snapshot comes from the freshly flushed digest and the inner one after
            // absorbing the inner pad, so either state can be restored later.
            this.opadState = cloner.Copy();
            ((IByteStream)this.opadState).WriteChunk(this.outputBuf, 0, this.blockLength);
            this.digest.WriteChunk(this.inputPad, 0, this.inputPad.Length);
            this.ipadState = cloner.Copy();
        }
        else
        {
            this.digest.WriteChunk(this.inputPad, 0, this.inputPad.Length);
        }
    }

    public int GetPosition()
    {
        return this.digestSize;
    }

    public void WriteByte(byte value)
    {
        this.digest.WriteByte(value);
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        this.digest.WriteChunk(buffer, offset, count);
    }

    public int ReadBytes(byte[] output, int offset)
    {
        // Finishes the inner hash into outputBuf just after the outer pad.
        this.digest.ReadInto(this.outputBuf, this.blockLength);

        if (this.opadState != null)
        {
            ((INodeCloner)this.digest).Restore(this.opadState);
            this.digest.WriteChunk(this.outputBuf, this.blockLength, this.digestSize);
        }
        else
        {
            this.digest.WriteChunk(this.outputBuf, 0, this.outputBuf.Length);
        }

        int length = this.digest.ReadInto(output, offset);
        // Clears the inner hash from the buffer, then returns to the inner-pad state so the next
        // message can be written at once.
        Array.Clear(this.outputBuf, this.blockLength, this.digestSize);

        if (this.ipadState != null)
        {
            ((INodeCloner)this.digest).Restore(this.ipadState);
            return length;
        }

        this.digest.WriteChunk(this.inputPad, 0, this.inputPad.Length);

        return length;
    }

    /// <summary>
    /// Discards partial input and returns to the state right after the inner pad.
    /// </summary>
    public void Flush()
    {
        if (this.ipadState != null)
        {
            ((INodeCloner)this.digest).Restore(this.ipadState);
            return;
        }

        this.digest.Flush();
        this.digest.WriteChunk(this.inputPad, 0, this.inputPad.Length);
    }

    private static void XorPad(byte[] pad, int length, byte mask)
    {
        for (int index = 0; index < length; index++)
        {
            pad[index] ^= mask;
        }
    }
}
