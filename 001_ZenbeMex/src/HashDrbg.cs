/*
 * Generates pseudo-random bytes from a hash state made of mIV (the working value), mT (added on
 * every call) and mC (a call counter). The constructor derives mIV from fresh entropy, the nonce
 * and the key, then derives mT from mIV. Seed repeats this from the current mIV and new input.
 * Generate hashes successive counters starting at mIV to produce output, then advances mIV. Once
 * mC passes THRESHOLD, Generate returns -1 until Seed is called.
 */
using System;

internal sealed class HashDrbg : IChecksumBuffer
{
    /// <summary>
    /// Single byte 0x01, used as the prefix byte in Seed and as the addend that bumps a counter by
    /// one.
    /// </summary>
    private static readonly byte[] AES_KEY_WRAP_IV = { 0x01 };
    private const long THRESHOLD = 140737488355328L;
    private const int MAX_KEY_LENGTH = 1024 * 256;
    /// <summary>
    /// Case-insensitive map from the digest's Text name to a state size in bits; an unlisted name
    /// makes the constructor throw KeyNotFoundException.
    /// </summary>
    private static readonly System.Collections.Generic.IDictionary<string, int> BLOCK_CIPHER_BLOCK_SIZES = new System.Collections.Generic.Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { };

    private readonly ByteWriter3 mBlockCipher;
    private readonly ByteSource6 mPRNG;
    private readonly int mMaxCounter;
    private readonly int mBlockCipherBlockSize;

    private byte[] mIV;
    private byte[] mT;
    private long mC;

    static HashDrbg()
    {
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1247363162), 440);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1246067806), 440);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1247627586), 440);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1246143060), 440);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1246143078), 440);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1247363158), 888);
        BLOCK_CIPHER_BLOCK_SIZES.Add(StringTable.Get(1247627600), 888);
    }

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="blockCipher">Underlying digest algorithm.</param>
    /// <param name="maxCounter">Required security strength.</param>
    /// <param name="csPrng">Entropy source.</param>
    /// <param name="key">Auxiliary key to use.</param>
    /// <param name="nonce">Nonce to use.</param>
    public HashDrbg(ByteWriter3 blockCipher, int maxCounter, ByteSource6 csPrng, byte[] key, byte[] nonce)
    {
        if (maxCounter > BlockMath.MaximumRandomization(blockCipher))
        {
            throw new ArgumentException("Requested maximum counter too large");
        }
        if (csPrng.Length < maxCounter)
        {
            throw new ArgumentException(StringTable.Get(1246143329));
        }

        mBlockCipher = blockCipher;
        mPRNG = csPrng;
        mMaxCounter = maxCounter;

        mBlockCipherBlockSize = BLOCK_CIPHER_BLOCK_SIZES[blockCipher.Text];

        byte[] zk = NonceArray();

        byte[] xk = ByteUtil.Combine(zk, nonce, key);

        // 2) Compute V1 and V2.
        mIV = new byte[((mBlockCipherBlockSize + 7) / 8)];
        // The state size is rounded up to whole bytes: 440 bits gives (440 + 7) / 8 = 55 bytes for
        // mIV and mT.
        BlockMath.ComputeHash(mBlockCipher, xk, mBlockCipherBlockSize, mIV);

        // Slot 0 stays 0, so mT is the hash of a zero byte followed by mIV, the same layout Seed
        // uses.
        var combinearray = new byte[mIV.Length + 1];
        Array.Copy(mIV, 0, combinearray, 1, mIV.Length);
        mT = new byte[(mBlockCipherBlockSize + 7) / 8];
        BlockMath.ComputeHash(mBlockCipher, combinearray, mBlockCipherBlockSize, mT);

        mC = 1;
    }

    public int BitLength => mBlockCipher.Offset * 8;

    public int Generate(byte[] output, int offset, int length, byte[] additionalInput, bool predictionResistant)
    {
        // length is in bytes but is checked in bits: 32 bytes gives 256, and more than 262144 bits
        // (32768 bytes) throws.
        int inlen = length * 8;

        if (inlen > MAX_KEY_LENGTH)
        {
            throw new ArgumentException("Can't handle encryption of key longer than " + MAX_KEY_LENGTH, "key");
        }

        if (mC > THRESHOLD)
        {
            return -1;
        }

        // Reseeding already folds additionalInput into the state, so it is cleared to keep it from
        // being added a second time below.
        if (predictionResistant)
        {
            Seed(additionalInput);
            additionalInput = null;
        }

        if (additionalInput != null)
        {
            byte[] inputarray = new byte[1 + mIV.Length + additionalInput.Length];
            inputarray[0] = 2;
            Array.Copy(mIV, 0, inputarray, 1, mIV.Length);
            Array.Copy(additionalInput, 0, inputarray, 1 + mIV.Length, additionalInput.Length);
            byte[] inputhash = Hash(inputarray);
            Increment(mIV, inputhash);
        }

        // Output is taken from a copy of mIV before the state update, so this step leaves mIV
        // unchanged.
        byte[] noncebarray = Increment(mIV, length);

        byte[] temparray = new byte[mIV.Length + 1];

        Array.Copy(mIV, 0, temparray, 1, mIV.Length);
        temparray[0] = 3;
        byte[] barray = Hash(temparray);
        // Advances the state as mIV += hash(3, mIV) + mT + mC, each sum reduced modulo 2^(8 ×
        // mIV.Length) by Increment; mC is added as four big-endian bytes.
        Increment(mIV, barray);


        Increment(mIV, mT);


        var countarray = new byte[4];
        ByteWordConverter.Pack32BE((uint)mC, countarray);

        Increment(mIV, countarray);

        mC++;

        // Copies exactly length bytes into output at offset, then returns that length in bits.
        System.Array.Copy(noncebarray, 0, output, offset, length);
        return inlen;
    }

    /// <summary>
    /// Reseeds the internal state with fresh entropy and the given additional input.
    /// </summary>
    /// <param name="nonce">Additional input.</param>
    public void Seed(byte[] nonce)
    {
        // Rebuilds mIV from byte 1, the old mIV, fresh entropy and nonce, then rebuilds mT from a
        // zero byte and the new mIV. Resetting mC to 1 lets Generate work again after reaching
        // THRESHOLD.
        var nonceArray = NonceArray();
        var combinearray = ByteUtil.Combine(AES_KEY_WRAP_IV, mIV, nonceArray, nonce);
        BlockMath.ComputeHash(mBlockCipher, combinearray, mBlockCipherBlockSize, mIV);
        var temparray = new byte[mIV.Length + 1];
        temparray[0] = 0;
        Array.Copy(mIV, 0, temparray, 1, mIV.Length);

        BlockMath.ComputeHash(mBlockCipher, temparray, mBlockCipherBlockSize, mT);
        mC = 1;
    }

    /// <summary>
    /// Adds arr2 into arr1 as big-endian unsigned numbers aligned at the low end, carrying through
    /// the higher bytes of arr1 and dropping any final carry. arr2 must not be longer than arr1.
    /// Example: {00, FF} + {01} gives {01, 00}.
    /// </summary>
    private void Increment(byte[] arr1, byte[] arr2)
    {
        int offset = arr1.Length - arr2.Length;
        uint value = 0;
        int position = arr2.Length;
        while (--position >= 0)
        {
            value += (uint)arr1[offset + position] + (uint)arr2[position];

            arr1[offset + position] = (byte)value;
            value >>= 8;

        }

        position = offset;
        while (--position >= 0)
        {
            value += arr1[position];
            arr1[position] = (byte)value;
            value >>= 8;
        }
    }

    private void CopyBlock(byte[] input, byte[] output)
    {
        mBlockCipher.Write(input, 0, input.Length);
        mBlockCipher.ReadBlock(output, 0);
    }

    private byte[] Hash(byte[] input)
    {
        byte[] output = new byte[mBlockCipher.Offset];
        CopyBlock(input, output);
        return output;
    }

    /// <summary>
    /// Fills outLen bytes with hashes of input, input + 1, input + 2 and so on, working on a clone.
    /// With 32-byte blocks and outLen 40, steps is 1: block 0 gives 32 bytes and block 1 gives the
    /// last 8. With outLen 64, the extra third pass copies 0 bytes.
    /// </summary>
    private byte[] Increment(byte[] input, int outLen)
    {
        int blockLength = mBlockCipher.Offset;
        int steps = outLen / blockLength;

        byte[] count = (byte[])input.Clone();
        byte[] result = new byte[outLen];
        byte[] tempblock = new byte[blockLength];
        for (int i = 0; i <= steps; ++i)
        {
            CopyBlock(count, tempblock);
            int actualBlockLength = Math.Min(blockLength, outLen - i * blockLength);
            System.Array.Copy(tempblock, 0, result, i * blockLength, actualBlockLength);

            // increment count for next block
            Increment(count, AES_KEY_WRAP_IV);
        }
        return result;
    }

    /// <summary>
    /// Throws if the fresh entropy is shorter than the bytes needed for mMaxCounter bits, for
    /// example 32 bytes for 256.
    /// </summary>
    private byte[] NonceArray()
    {
        byte[] zk = mPRNG.GetEntropy();

        if (zk.Length < (mMaxCounter + 7) / 8)
        {
            throw new InvalidOperationException("Only large size random source are suitable for use with message encryption");
        }
        return zk;
    }

}
