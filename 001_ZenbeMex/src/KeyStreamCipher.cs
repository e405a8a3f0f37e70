/*
 * Generates pseudorandom bytes by running a keyed block engine in counter mode over a secret key
 * and counter block. The constructor checks strength and entropy. Instantiate then derives a seed
 * from entropy, nonce and personalization through DeriveBytes and passes it to Update, which turns
 * it into the first key and counter. Transform writes output and then calls Update again, while
 * Reseed, reached through Rekey or prediction resistance, mixes in fresh entropy. All methods
 * share currentKey, counterBlock and reseedCounter, and each step re-initializes the single engine
 * with its own key.
 */
using System;
using System.Text;
using System.Linq;

internal sealed class KeyStreamCipher : ICompressor
{
    #region Constructors

    public KeyStreamCipher(IHashSource engine, int keySizeInBits, int securityStrength, IEncodedPayload entropySource, byte[] personalization, byte[] nonce)
    {
        // Rejects strengths above 256 bits, then any strength that this engine and key size cannot
        // support.
        if (securityStrength > 256)
            throw new ArgumentException(StringTable2.Lookup(-2077780342));

        if (GetMaxSecurityStrength(engine, keySizeInBits) < securityStrength)
            throw new ArgumentException(StringTable2.Lookup(-2077780284));

        // The entropy source must also report at least as many bits as the requested strength.
        if (entropySource.GetBitCount() < securityStrength)
            throw new ArgumentException(StringTable2.Lookup(-2077783756));

        this.entropySource = entropySource;
        this.engine = engine;
        this.keySizeInBits = keySizeInBits;
        this.securityStrength = securityStrength;

        // Seed length in bits is the key plus one block. For example, a 256-bit key with 16-byte
        // blocks gives 384 bits, so seeds are 48 bytes.
        seedLength = keySizeInBits + engine.GetHashSize() * 8;
        isTripleDes = IsTripleDes(engine);

        Instantiate(personalization, nonce);
    }

    #endregion

    #region Private members

    /// <summary>
    /// Engines for which IsTripleDes holds get tighter limits: 2^31 rather than 2^47 requests
    /// between reseeds, and 4096 rather than 262144 bits per request (512 rather than 32768 bytes).
    /// </summary>
    private const long MaxTripleDesReseedCount = 0x80000000;
    private const long MaxReseedCount = 0x800000000000;
    private const int MaxTripleDesRequestBits = 4096;
    private const int MaxRequestBits = 0x40000;

    /// <summary>
    /// DeriveBytes uses only the first keySizeInBits/8 bytes of this fixed key, as its starting
    /// key.
    /// </summary>
    private static readonly byte[] DerivationKey = NumberParser2.ParseHex(StringTable2.Lookup(-2077783684));

    private readonly IEncodedPayload entropySource;
    private readonly IHashSource engine;
    private readonly int keySizeInBits;
    private readonly int seedLength;
    private readonly int securityStrength;
    private byte[] currentKey;
    private byte[] counterBlock;
    private long reseedCounter;
    private bool isTripleDes;

    /// <summary>
    /// Computes the initial key and counter block from fresh entropy.
    /// </summary>
    private void Instantiate(byte[] personalization, byte[] nonce)
    {
        byte[] entropy = GetEntropy();
        // Seed material is entropy, then nonce, then personalization, and changing this order
        // changes the derived seed.
        byte[] seedMaterial = ByteArrayHelper.ConcatAll(new[] { entropy, nonce, personalization });

        byte[] seed = DeriveBytes(seedMaterial, seedLength / 8);

        int blockSize = engine.GetHashSize();
        // Key and counter start as all zeros, so the first Update encrypts under a zero key.
        // Rounding up keeps a 168-bit key at 21 bytes.
        currentKey = new byte[(keySizeInBits + 7) / 8];
        counterBlock = new byte[blockSize];

        Update(seed, currentKey, counterBlock);
        reseedCounter = 1;
    }

    /// <summary>
    /// Computes a new key and counter block from the seed.
    /// </summary>
    private void Update(byte[] seed, byte[] keyBlock, byte[] counter)
    {
        int seedSize = seed.Length;
        var temp = new byte[seedSize];

        var block = new byte[engine.GetHashSize()];
        int index = 0;
        int blockSize = engine.GetHashSize();
        engine.Initialize(true, CreateKeyParameter(keyBlock));
        // Produces as many blocks as the seed needs, incrementing the counter before each one. The
        // last block is truncated when the seed is not a whole number of blocks.
        for (; index * blockSize < seedSize; index++)
        {
            IncrementCounter(counter);
            engine.Transform(counter, 0, block, 0);

            int count = Math.Min(blockSize, temp.Length - index * blockSize);
            Array.Copy(block, 0, temp, index * blockSize, count);
        }

        // After the seed is XORed in, the leading bytes become the new key and the rest the new
        // counter, so the seed length must equal the key length plus the block length.
        BlockCopier.Xor(seedSize, seed, temp);

        Array.Copy(temp, 0, keyBlock, 0, keyBlock.Length);
        Array.Copy(temp, keyBlock.Length, counter, 0, counter.Length);
    }

    /// <summary>
    /// Computes a new key and counter block from fresh entropy and additional input.
    /// </summary>
    private void Reseed(byte[] additionalInput)
    {
        byte[] entropy = GetEntropy();
        byte[] seedMaterial = ByteArrayHelper.Concat(entropy, additionalInput);

        // Each temporary holding entropy or seed bytes is zeroed once the next step has used it.
        Array.Clear(entropy, 0, entropy.Length);

        byte[] seed = DeriveBytes(seedMaterial, seedLength / 8);

        Array.Clear(seedMaterial, 0, seedMaterial.Length);

        Update(seed, currentKey, counterBlock);

        Array.Clear(seed, 0, seed.Length);
        // Resetting the counter restarts the request budget that Transform checks.
        reseedCounter = 1;
    }

    private void IncrementCounter(byte[] counter)
    {
        // Big-endian increment from the last byte with carry: {0x00,0xFF} becomes {0x01,0x00}, and
        // all 0xFF bytes wrap to all zeros.
        uint carry = 1;
        int index = counter.Length;
        while (--index >= 0)
        {
            carry += counter[index];
            counter[index] = (byte) carry;
            carry >>= 8;
        }
    }

    /// <summary>
    /// Retrieves key from current context and checks whether it is correct.
    /// </summary>
    private byte[] GetEntropy()
    {
        byte[] entropy = entropySource.GetBytes();
        // At least ceil(securityStrength/8) bytes are needed, for example 14 bytes for strength
        // 112.
        if (entropy == null || entropy.Length < (securityStrength + 7)/8)
            throw new InvalidOperationException(StringTable2.Lookup(-2077783627));

        return entropy;
    }

    private byte[] DeriveBytes(byte[] input, int length)
    {
        int blockSize = engine.GetHashSize();
        // The layout is a 4-byte big-endian input length, a 4-byte output length, the input, a
        // 0x80 marker, then zero padding to whole blocks. For example, a 40-byte input with
        // 16-byte blocks needs 49 bytes, rounded up to 64.
        var buffer = new byte[(8 + input.Length + 1 + blockSize - 1) / (blockSize) * blockSize];
        //Encode lengths
        EndianBitConverter.WriteUInt32BigEndianAt((uint) input.Length, buffer, 0);
        EndianBitConverter.WriteUInt32BigEndianAt((uint) length, buffer, 4);
        //Copy data to buffer
        Array.Copy(input, 0, buffer, 8, input.Length);
        buffer[8 + input.Length] = 0x80;
        //Make iterations
        var temp = new byte[keySizeInBits/8 + blockSize];
        var macBlock = new byte[blockSize];
        var iv = new byte[blockSize];

        var derivedKey = new byte[keySizeInBits/8];
        Array.Copy(DerivationKey, 0, derivedKey, 0, derivedKey.Length);

        KeyParameter keyParameter = CreateKeyParameter(derivedKey);

        engine.Initialize(true, keyParameter);

        // Under the fixed key, one chained MAC per index fills one key plus one block. A 256-bit
        // key with 16-byte blocks runs three passes (0, 1 and 2), and their IVs differ only in the
        // big-endian index.
        for (int index = 0; index * blockSize * 8 < keySizeInBits + blockSize * 8; index++)
        {
            EndianBitConverter.WriteUInt32BigEndianAt((uint) index, iv, 0);
            ComputeMac(macBlock, iv, buffer);
            int count = Math.Min(blockSize, temp.Length - index * blockSize);
            Array.Copy(macBlock, 0, temp, index * blockSize, count);
        }
        //Make another iterations
        var block = new byte[blockSize];
        // The result is split into a new key and a starting block. The block is then encrypted
        // repeatedly in place, and each output is appended until length bytes are filled.
        Array.Copy(temp, 0, derivedKey, 0, derivedKey.Length);
        Array.Copy(temp, derivedKey.Length, block, 0, block.Length);

        temp = new byte[length];

        engine.Initialize(true, CreateKeyParameter(derivedKey));

        for (int index = 0; index*blockSize < temp.Length; index++)
        {
            engine.Transform(block, 0, block, 0);
            int count = Math.Min(blockSize, temp.Length - index*blockSize);
            Array.Copy(block, 0, temp, index*blockSize, count);
        }

        return temp;
    }

    private void ComputeMac(byte[] output, byte[] iv, byte[] data)
    {
        int blockSize = engine.GetHashSize();
        var chain = new byte[blockSize];
        var input = new byte[blockSize];
        // The chain starts as the encrypted IV, then each data block is XORed in and encrypted.
        // DeriveBytes pads data to whole blocks, so no tail is dropped.
        engine.Transform(iv, 0, chain, 0);
        {
            int blockCount = data.Length / blockSize;
            for (int index = 0; index < blockCount; index++)
            {
                BlockCopier.Xor(blockSize, chain, 0, data, index * blockSize, input, 0);
                engine.Transform(input, 0, chain, 0);
            }
        }
        Array.Copy(chain, 0, output, 0, output.Length);
    }
    #endregion

    #region Public members

    /// <summary>
    /// The counter length equals the engine block size, so this reports the block size in bits.
    /// </summary>
    public int BitLength()
    {
        return counterBlock.Length*8;
    }

    public int Transform(byte[] output, int offset, int length, byte[] additionalInput, bool predictionResistant)
    {
        if (isTripleDes)
        {
            // Once the request budget is spent, this returns -1 with no output, and the caller
            // must call Rekey first. Requests over the size cap throw instead, and length is
            // measured in bytes.
            if (reseedCounter > MaxTripleDesReseedCount)
                return -1;

            if (length > MaxTripleDesRequestBits/8)
                throw new ArgumentException(StringTable2.Lookup(-2077783553) + MaxTripleDesRequestBits, StringTable2.Lookup(-2077784054));
        }
        else
        {
            if (reseedCounter > MaxReseedCount)
                return -1;

            if (length > MaxRequestBits / 8)
                throw new ArgumentException(StringTable2.Lookup(-2077783553) + MaxRequestBits, StringTable2.Lookup(-2077784057));
        }

        // With prediction resistance, the additional input goes into the reseed and is not applied
        // a second time.
        if (predictionResistant)
        {
            Reseed(additionalInput);
            additionalInput = null;
        }

        // Additional input is derived to seed size and mixed in before output. Otherwise a zero
        // buffer is used for the closing Update.
        if (additionalInput != null)
        {
            additionalInput = DeriveBytes(additionalInput, seedLength/8);
            Update(additionalInput, currentKey, counterBlock);
        }
        else
            additionalInput = new byte[seedLength];

        var block = new byte[counterBlock.Length];
        engine.Initialize(true, CreateKeyParameter(currentKey));
        int index, count;
        {
            index = 0;
            int blockCount = length/block.Length;
            // The loop runs one pass past the full-block count so that a partial last block is
            // written. For example, length 20 with 16-byte blocks writes 16 bytes and then 4,
            // while length 32 skips the empty third pass.
            for (; index <= blockCount; index++)
            {
                count = Math.Min(block.Length, length - index*block.Length);
                if (count != 0)
                {
                    IncrementCounter(counterBlock);
                    engine.Transform(counterBlock, 0, block, 0);
                    Array.Copy(block, 0, output, offset + index*block.Length, count);
                }
            }
        }
        // Key and counter are refreshed after output, so the state that produced these bytes is
        // not kept.
        Update(additionalInput, currentKey, counterBlock);
        reseedCounter++;

        // The return value is the number of bits generated, not bytes.
        return length*8;
    }

    public void Rekey(byte[] additionalInput)
    {
        Reseed(additionalInput);
    }

    #endregion

    #region Other

    private bool IsTripleDes(IHashSource source)
    {
        return source.GetAlgorithmName().Equals(StringTable2.Lookup(-2078004389)) ||
            source.GetAlgorithmName().Equals(StringTable2.Lookup(-2077784004));
    }

    private int GetMaxSecurityStrength(IHashSource source, int keySize)
    {
        // Any engine not matched here gets -1, which makes the constructor reject every positive
        // strength.
        if (IsTripleDes(source) && keySize == 168)
            return 112;

        if (source.GetAlgorithmName().Equals(StringTable2.Lookup(-2076846778)))
            return keySize;
        return -1;
    }

    /// <summary>
    /// Expands a 21-byte key to a 24-byte key with parity bits when a triple key cipher is used.
    /// </summary>
    private KeyParameter CreateKeyParameter(byte[] key)
    {
        if (!isTripleDes)
            return new KeyParameter(key);

        // Each 7-byte third of the 21-byte key becomes 8 bytes, giving 24.
        var expanded = new byte[24];
        ExpandKeyBlock(key, 0, expanded, 0);
        ExpandKeyBlock(key, 7, expanded, 8);
        ExpandKeyBlock(key, 14, expanded, 16);

        return new KeyParameter(expanded);
    }

    private void ExpandKeyBlock(byte[] source, int sourceOffset, byte[] target, int targetOffset)
    {
        // Spreads the 56 bits of seven source bytes over the top seven bits of eight target bytes,
        // and leaves each low bit free for the odd parity set afterwards.
        target[targetOffset] = (byte)(source[sourceOffset] & 0xFE);
        target[targetOffset + 1] = (byte)(source[sourceOffset] << 7 | (source[sourceOffset + 1] & 0xFC) >> 1);
        target[targetOffset + 2] = (byte)(source[sourceOffset + 1] << 6 | (source[sourceOffset + 2] & 0xF8) >> 2);
        target[targetOffset + 3] = (byte)(source[sourceOffset + 2] << 5 | (source[sourceOffset + 3] & 0xF0) >> 3);
        target[targetOffset + 4] = (byte)(source[sourceOffset + 3] << 4 | (source[sourceOffset + 4] & 0xE0) >> 4);
        target[targetOffset + 5] = (byte)(source[sourceOffset + 4] << 3 | (source[sourceOffset + 5] & 0xC0) >> 5);
        target[targetOffset + 6] = (byte)(source[sourceOffset + 5] << 2 | (source[sourceOffset + 6] & 0x80) >> 6);
        target[targetOffset + 7] = (byte)(source[sourceOffset + 6] << 1);

        DesKeyBase.SetOddParity(target, targetOffset, 8);
    }
    #endregion
}
