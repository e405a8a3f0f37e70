/*
 * Wraps a block encoder with OAEP-style padding. On encryption the message goes at the end of a
 * block behind a 1 marker and the hash of an optional label, and a seed from the random source
 * fills the front. The seed and the rest of the block then mask each other through a mask
 * generator before the inner encoder runs. Decryption removes the masks in reverse order and
 * checks the label hash and the marker. Initialize must be called first, since it sets the
 * direction and the random source that Encode needs.
 */
using static StringTable;
internal sealed class PaddedBlockTransform : IStreamEncoder2
{
    private readonly IStreamEncoder2 inner;
    private readonly ByteWriter3 maskDigest;
    private readonly int memoLimit;
    private readonly byte[] labelHash;
    private RandomSource random;
    private bool forEncryption;
    public PaddedBlockTransform(IStreamEncoder2 inner) : this(inner, new Sha1Hash(), null)
    {
    }
    public PaddedBlockTransform(IStreamEncoder2 inner, ByteWriter3 digest) : this(inner, digest, null)
    {
    }
    public PaddedBlockTransform(IStreamEncoder2 inner, ByteWriter3 digest, byte[] label) : this(inner, digest, digest, label)
    {
    }
    public PaddedBlockTransform(IStreamEncoder2 inner, ByteWriter3 digest, ByteWriter3 mgfDigest, byte[] label)
    {
        this.inner = inner;
        maskDigest = mgfDigest;
        // memoLimit is int.MaxValue unless the mask digest is IChainable, so only then can
        // ApplyCounterMask take its state-restoring branch.
        memoLimit = GetMemoLimit(mgfDigest);
        // The label hash has the digest's output length; the digest is reset, fed the label if one
        // is given, and finalized into it.
        labelHash = new byte[digest.Offset()];
        digest.Close();
        if (label != null)
        {
            digest.Write(label, 0, label.Length);
        }
        digest.ReadBlock(labelHash, 0);
    }
    private static int GetMemoLimit(ByteWriter3 digest)
    {
        if (digest is IChainable)
        {
            return digest.Remaining() - 1;
        }
        return int.MaxValue;
    }
    public string Identifier
    {
        get
        {
            return inner.Identifier + cgza(1246039967);
        }
    }
    public IStreamEncoder2 Inner()
    {
        return inner;
    }
    public void Initialize(bool forEncryption, ICipherParameters2 parameters)
    {
        RandomSource source = null;
        WrappedSource wrapped = parameters as WrappedSource;
        if (wrapped != null)
        {
            source = wrapped.GetOptions();
        }
        // A random source is kept only for encryption; it comes from a WrappedSource parameter
        // when one is given, and EnsureDefault handles the null case.
        random = forEncryption ? ObjectFactory.EnsureDefault(source) : null;
        this.forEncryption = forEncryption;
        inner.Initialize(forEncryption, parameters);
    }
    /// <summary>
    /// Offset and Size report the inner encoder's sizes, reduced by the padding overhead on
    /// whichever side carries plain data.
    /// </summary>
    public int Offset()
    {
        int size = inner.Offset();
        if (!forEncryption)
        {
            return size;
        }
        return GetPayloadSize(size);
    }
    public int Size()
    {
        int size = inner.Size();
        if (!forEncryption)
        {
            return GetPayloadSize(size);
        }
        return size;
    }
    /// <summary>
    /// The overhead is one marker byte plus two hash lengths: a 128-byte block with a 20-byte hash
    /// leaves 128 - 1 - 40 = 87 bytes.
    /// </summary>
    private int GetPayloadSize(int blockSize)
    {
        return blockSize - 1 - 2 * labelHash.Length;
    }
    public byte[] ComputeShare(byte[] input, int offset, int length)
    {
        if (!forEncryption)
        {
            return Decode(input, offset, length);
        }
        return Encode(input, offset, length);
    }
    private byte[] Encode(byte[] input, int offset, int length)
    {
        int blockSize = inner.Offset();
        ArgumentChecker.efme(length > GetPayloadSize(blockSize), cgza(1246039948));
        byte[] block = new byte[blockSize];
        // In that example, with an 87-byte message, the seed is at 0-19, the label hash at 20-39,
        // the marker 1 at 40 and the message at 41-127; for shorter messages, the bytes between
        // the hash and the marker stay zero.
        System.Array.Copy(input, offset, block, block.Length - length, length);
        block[block.Length - length - 1] = 1;
        System.Array.Copy(labelHash, 0, block, labelHash.Length, labelHash.Length);
        random.bcoy(block, 0, labelHash.Length);
        // The seed masks the rest of the block, then the masked rest masks the seed; the digest is
        // reset before the first mask.
        maskDigest.Close();
        ApplyMask(block, 0, labelHash.Length, block, labelHash.Length, block.Length - labelHash.Length);
        ApplyMask(block, labelHash.Length, block.Length - labelHash.Length, block, 0, labelHash.Length);
        return inner.ComputeShare(block, 0, block.Length);
    }
    private byte[] Decode(byte[] input, int offset, int length)
    {
        byte[] block;
        int start, bad;
        int i, j;
        int outputSize = inner.Size();
        // Failures are gathered into bad with sign shifts and ORs instead of early returns; >> 31
        // turns a negative difference into -1.
        bad = GetPayloadSize(outputSize) >> 31;
        block = new byte[outputSize];
        byte[] decrypted = inner.ComputeShare(input, offset, length);
        bad = bad | ((block.Length - decrypted.Length) >> 31);
        int copyLength = System.Math.Min(block.Length, decrypted.Length);
        // Output shorter than the block is right-aligned, leaving leading zeros, and the inner
        // result is wiped after copying.
        System.Array.Copy(decrypted, 0, block, block.Length - copyLength, copyLength);
        System.Array.Clear(decrypted, 0, decrypted.Length);
        maskDigest.Close();
        // The masks are removed in the opposite order to Encode: the seed first, then the data
        // part.
        ApplyMask(block, labelHash.Length, block.Length - labelHash.Length, block, 0, labelHash.Length);
        ApplyMask(block, 0, labelHash.Length, block, labelHash.Length, block.Length - labelHash.Length);
        for (i = 0; i != labelHash.Length; i++)
        {
            bad = bad | (labelHash[i] ^ block[labelHash.Length + i]);
        }
        // Finds the first nonzero byte after both hash areas. mask is -1 only for a nonzero byte
        // while start is still -1, so start becomes that index minus one and then stops changing.
        // In the example, byte 40 sets start to 39; if every byte is zero, start stays -1 and
        // marks bad.
        start = -1;
        for (j = 2 * labelHash.Length; j != block.Length; j++)
        {
            int mask = ((-block[j]) & start) >> 31;
            start = start + (j & mask);
        }
        bad = bad | (start >> 31);
        start = start + 1;
        // The byte found must be the 1 marker; any failure wipes the block and throws
        // AuthenticationException.
        bad = bad | (block[start] ^ 1);
        if (bad != 0)
        {
            System.Array.Clear(block, 0, block.Length);
            throw new AuthenticationException(cgza(1246039914));
        }
        // Skips the marker; the rest of the block, 87 bytes in the example, is the message.
        start = start + 1;
        var result = new byte[block.Length - start];
        System.Array.Copy(block, start, result, 0, result.Length);
        System.Array.Clear(block, 0, block.Length);
        return result;
    }
    /// <summary>
    /// An ExtendableDigest produces the whole mask at once from the seed; other digests use the
    /// counter scheme.
    /// </summary>
    private void ApplyMask(byte[] seed, int seedOffset, int seedLength, byte[] target, int targetOffset, int targetLength)
    {
        ExtendableDigest extendable = maskDigest as ExtendableDigest;
        if (extendable != null)
        {
            byte[] mask = new byte[targetLength];
            extendable.Write(seed, seedOffset, seedLength);
            extendable.FinishHash(mask, 0, targetLength);
            BlockCopier.baqx(targetLength, mask, 0, target, targetOffset);
            return;
        }
        ApplyCounterMask(seed, seedOffset, seedLength, target, targetOffset, targetLength);
    }
    /// <summary>
    /// Fills the target from digest(seed, counter) blocks for counters 0, 1 and so on. Full blocks
    /// are written while a further full block still fits, then one final block is trimmed to the
    /// remaining length. For 108 bytes with a 20-byte hash, counters 0-4 give 100 bytes and counter
    /// 5 gives the last 8.
    /// </summary>
    private void ApplyCounterMask(byte[] seed, int seedOffset, int seedLength, byte[] target, int targetOffset, int targetLength)
    {
        byte[] counterBytes;
        int position;
        int hashLength = maskDigest.Offset();
        byte[] hash = new byte[hashLength];
        counterBytes = new byte[4];
        int counter = 0;
        int end = targetOffset + targetLength;
        int limit = end - hashLength;
        position = targetOffset;
        maskDigest.Write(seed, seedOffset, seedLength);
        // With a chainable digest and a long seed, the state after absorbing the seed is cloned
        // once and restored after each block instead of hashing the seed again.
        if (seedLength > memoLimit)
        {
            IChainable memo = (IChainable)maskDigest;
            IChainable saved = memo.Clone();
            while (position < limit)
            {
                ByteWordConverter.bxnj((uint)counter++, counterBytes);
                maskDigest.Write(counterBytes, 0, counterBytes.Length);
                maskDigest.ReadBlock(hash, 0);
                memo.CopyFrom(saved);
                BlockCopier.baqx(hashLength, hash, 0, target, position);
                position += hashLength;
            }
        }
        else
        {
            while (position < limit)
            {
                ByteWordConverter.bxnj((uint)counter++, counterBytes);
                maskDigest.Write(counterBytes, 0, counterBytes.Length);
                maskDigest.ReadBlock(hash, 0);
                // The seed is written again after each ReadBlock, so the next counter's hash
                // starts from the seed.
                maskDigest.Write(seed, seedOffset, seedLength);
                BlockCopier.baqx(hashLength, hash, 0, target, position);
                position += hashLength;
            }
        }
        ByteWordConverter.bxnj((uint)counter, counterBytes);
        maskDigest.Write(counterBytes, 0, counterBytes.Length);
        maskDigest.ReadBlock(hash, 0);
        BlockCopier.baqx(end - position, hash, 0, target, position);
    }
}
