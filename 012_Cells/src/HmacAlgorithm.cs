/// <summary>
/// Computes a keyed hash on top of an inner hash engine. The key is padded to the engine's block
/// length and XORed into separate inner and outer pads, and the inner pad is written first so that
/// later data is hashed after it. ComputeHash takes the inner digest, hashes it after the outer
/// pad, and then re-primes the engine so another message can follow. When the engine is IChainable,
/// the objects GetNext returns after each pad is written are kept and handed back through SetNext,
/// so the pads are not rehashed.
/// </summary>
internal sealed class HmacAlgorithm : BlockCipher3
{
    private readonly BlockCipher inner;

    private readonly int digestSize;

    private readonly int blockLength;

    private IChainable innerState;

    private IChainable outerState;

    private readonly byte[] inputPad;

    private readonly byte[] outputBuffer;

    public HmacAlgorithm(BlockCipher inner)
    {
        this.inner = inner;
        this.digestSize = inner.Length();
        this.blockLength = inner.Position();
        this.inputPad = new byte[this.blockLength];
        // Holds the outer pad followed by room for the inner digest, so both can be hashed in one
        // write when no saved outer state exists.
        this.outputBuffer = new byte[this.blockLength + this.digestSize];
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Name()
    {
        return this.inner.Description() + StringPool.Lookup(-188394019);
    }

    public BlockCipher GetInner()
    {
        return this.inner;
    }

    public void InitializeKey(CipherParameters parameters)
    {
        this.inner.Flush();
        byte[] key = ((KeyBytes)parameters).GetKey();
        int keyLength = key.Length;
        // A key longer than one block is hashed first and its digest is used as the key. For
        // example, with a 64-byte block and a 32-byte digest, a 100-byte key becomes 32 bytes.
        if (keyLength > this.blockLength)
        {
            this.inner.WriteBytes(key, 0, keyLength);
            this.inner.CopyTo(this.inputPad, 0);
            keyLength = this.digestSize;
        }
        else
        {
            System.Array.Copy(key, 0, this.inputPad, 0, keyLength);
        }

        // Zero-fills the block after the key bytes, then copies it before either XOR so that both
        // pads start from the same padded key.
        System.Array.Clear(this.inputPad, keyLength, this.blockLength - keyLength);
        System.Array.Copy(this.inputPad, 0, this.outputBuffer, 0, this.blockLength);
        XorPad(this.inputPad, this.blockLength, 54);
        XorPad(this.outputBuffer, this.blockLength, 92);
        if (this.inner is IChainable)
        {
            this.outerState = ((IChainable)this.inner).GetNext();
            ((BlockCipher)this.outerState).WriteBytes(this.outputBuffer, 0, this.blockLength);
        }

        this.inner.WriteBytes(this.inputPad, 0, this.inputPad.Length);
        if (this.inner is IChainable)
        {
            this.innerState = ((IChainable)this.inner).GetNext();
        }
    }

    public int HashSize()
    {
        return this.digestSize;
    }

    public void WriteByte(byte value)
    {
        this.inner.WriteByte(value);
    }

    public void Write(byte[] buffer, int offset, int length)
    {
        this.inner.WriteBytes(buffer, offset, length);
    }

    public int ComputeHash(byte[] output, int offset)
    {
        this.inner.CopyTo(this.outputBuffer, this.blockLength);
        if (this.outerState != null)
        {
            ((IChainable)this.inner).SetNext(this.outerState);
            this.inner.WriteBytes(this.outputBuffer, this.blockLength, this.inner.Length());
        }
        else
        {
            this.inner.WriteBytes(this.outputBuffer, 0, this.outputBuffer.Length);
        }

        int length = this.inner.CopyTo(output, offset);
        // Only the digest part is cleared. The outer pad in the first blockLength bytes stays for
        // the next ComputeHash.
        System.Array.Clear(this.outputBuffer, this.blockLength, this.digestSize);
        if (this.innerState != null)
        {
            ((IChainable)this.inner).SetNext(this.innerState);
            return length;
        }

        this.inner.WriteBytes(this.inputPad, 0, this.inputPad.Length);
        return length;
    }

    public void Reset()
    {
        this.inner.Flush();
        this.inner.WriteBytes(this.inputPad, 0, this.inputPad.Length);
    }

    private static void XorPad(byte[] buffer, int length, byte value)
    {
        for (int index = 0; index < length; index++)
        {
            buffer[index] ^= value;
        }
    }
}
