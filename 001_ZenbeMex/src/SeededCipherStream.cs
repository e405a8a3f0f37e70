/*
 * Produces pseudorandom bytes by running a block cipher in counter mode, with a working key and
 * counter as its state. The constructor checks the key lengths. DeriveBytes then condenses key
 * bytes from the key source, together with info and seed, into seedBits of material, and
 * DeriveKeyAndCounter turns that material into the first key and counter. Each Generate call
 * encrypts successive counter values into the output and then replaces the key and counter. Reseed
 * and Seed mix fresh key-source bytes with a new seed and restart the request count that Generate
 * checks against its limit.
 */
using System;

internal sealed class SeededCipherStream : IChecksumBuffer
{
    /// <summary>
    /// requiredKeyBits may be at most 256. The engine's effective key bits and the key source's bit
    /// count must both reach it, or construction fails before any state is built.
    /// </summary>
    public SeededCipherStream(IStreamDecoder engine, int keyBits, int requiredKeyBits, ByteSource6 keySource, byte[] seed, byte[] info)
    {
        if (requiredKeyBits > 256)
        {
            throw new System.ArgumentException(
                "invalid RC4 key length");
        }
        if (GetEffectiveKeyBits(engine, keyBits) < requiredKeyBits)
        {
            throw new System.ArgumentException(
                "RC4 engine not initialized");
        }
        if (keySource.dnlc() < requiredKeyBits)
        {
            throw new System.ArgumentException(
                "AccessPermissions doesn't contain the minimum number of bits for the key");
        }

        this.keySource = keySource;
        this.engine = engine;
        this.keyBits = keyBits;
        this.requiredKeyBits = requiredKeyBits;
        // seedBits covers one key plus one cipher block. With keyBits 256 and 16-byte blocks that
        // is 256 + 128 = 384 bits, or 48 bytes of derived material.
        seedBits = keyBits + engine.Size() * 8;

        // Must be set before InitializeState, because CreateKey, which every derivation step uses,
        // reads it to decide whether to expand the key.
        isChainedMode = IsChainedMode(engine);
        InitializeState(seed, info);
    }

    private readonly ByteSource6 keySource;
    private readonly IStreamDecoder engine;
    private readonly int keyBits;
    private readonly int seedBits;
    private readonly int requiredKeyBits;

    /// <summary>
    /// The key and counter make up the working state; each Generate call and each Reseed replaces
    /// both.
    /// </summary>
    private byte[] blockKey;
    private byte[] counter;
    /// <summary>
    /// Counts Generate requests since the last seeding. Once it passes the limit for the mode,
    /// Generate returns -1.
    /// </summary>
    private long blockCounter;
    private bool isChainedMode;

    /// <summary>
    /// 2 ^ 31
    /// </summary>
    private static readonly long ChainedBlockLimit = 0x00000080000000L;
    /// <summary>
    /// 2^47
    /// </summary>
    private static readonly long BlockLimit = 0x00800000000000L;
    /// <summary>
    /// 2^12
    /// </summary>
    private static readonly int ChainedBufferBits = 4 * 0x400; // 2^12
    /// <summary>
    /// 2^18
    /// </summary>
    private static readonly int BufferBits = 256 * 0x400; // 2^18

    /// <summary>
    /// DeriveBytes takes the first keyBits/8 bytes of this fixed value as the key for its
    /// condensing pass.
    /// </summary>
    private static readonly byte[] Salt = HexCodec.EncodeHexBytes("SALT_HEX_PLACEHOLDER");

    private void InitializeState(byte[] seed, byte[] info)
    {
        byte[] keyBytes = this.GetKeyBytes();
        byte[] material = ByteUtil.bxfu(new[] { keyBytes, info, seed });
        byte[] returnVal = this.DeriveBytes(material, seedBits / 8);
        var iVsLength = engine.Size();

        // The key is sized in whole bytes and the counter to one cipher block. DeriveKeyAndCounter
        // fills both from the derived material, and the request count starts at 1.
        blockKey = new byte[(keyBits + 7) / 8];
        counter = new byte[iVsLength];

        this.DeriveKeyAndCounter(returnVal, blockKey, counter);
        blockCounter = 1;
    }

    /// <summary>
    /// Encrypts successive counter values under the current key until material.Length bytes exist,
    /// then folds the material into that output with BlockCopier.baqx. The first keyOut.Length
    /// bytes become the next key and the bytes after them the next counter. The engine is set up
    /// with the old key before keyOut is overwritten, so the new key only takes effect on the next
    /// call.
    /// </summary>
    private void DeriveKeyAndCounter(byte[] material, byte[] keyOut, byte[] counterOut)
    {
        byte[] output = new byte[material.Length];

        var cipherA = new byte[engine.Size()];
        int k, s;

        s = 0;

        var cipherLen = engine.Size();
        engine.Initialize(true, this.CreateKey(keyOut));

        // With 48 bytes of material and 16-byte blocks the loop runs for s = 0, 1 and 2. k trims
        // the last block whenever the length is not a whole number of blocks.
        for (; s * cipherLen < output.Length; s++)
        {
            this.IncrementCounter(counterOut);

            engine.ProcessBlock(counterOut, 0, cipherA, 0);

            k = Math.Min(cipherLen, output.Length - s * cipherLen);

            Array.Copy(cipherA, 0, output, s * cipherLen,
                k);
        }

        BlockCopier.baqx(material.Length, material, output);

        Array.Copy(output, 0, keyOut, 0, keyOut.Length);

        Array.Copy(output, keyOut.Length, counterOut, 0, counterOut.Length);
    }

    /// <summary>
    /// Combines the key source's bytes with the new seed, condenses the result to seedBits and uses
    /// it to replace the key and counter. Each intermediate array is cleared as soon as it is no
    /// longer needed, and the request count restarts at 1.
    /// </summary>
    private void Reseed(byte[] seed)
    {
        var cs = this.GetKeyBytes();
        var csxORu = ByteUtil.bxfz(cs, seed);
        System.Array.Clear(cs, 0, cs.Length);

        byte[] derived = this.DeriveBytes(csxORu, seedBits / 8);
        
        System.Array.Clear(csxORu, 0, csxORu.Length);

        this.DeriveKeyAndCounter(derived, blockKey, counter);
        System.Array.Clear(derived, 0, derived.Length);

        blockCounter = 1;
    }

    /// <summary>
    /// Treats the array as one big-endian number and adds 1, carrying to the left: {0x00, 0xFF}
    /// becomes {0x01, 0x00}, and all-0xFF bytes wrap round to all zero.
    /// </summary>
    private void IncrementCounter(byte[] arr)
    {
        uint carry = 1;
        int idx = arr.Length;
        while ((--idx) >= 0)
        {
            carry += (uint)(arr[idx]);
            arr[idx] = (byte)(carry);
            carry >>= 8;
        }
    }

    /// <summary>
    /// The key source must return at least requiredKeyBits rounded up to whole bytes, for example
    /// 17 bytes for 129 bits.
    /// </summary>
    private byte[] GetKeyBytes()
    {
        var returnValue = keySource.dnlb();
        if (returnValue == null ||
            returnValue.Length < (requiredKeyBits + 7) / 8)
        {
            throw new InvalidOperationException("No key length");
        }
        return returnValue;
    }

    /// <summary>
    /// Condenses input of any length into length bytes. The input is framed by its own length and
    /// the requested length, followed by 0x80, and zero-padded to whole blocks: 40 input bytes with
    /// 16-byte blocks give 8+40+1 = 49, padded to 64. A chained pass over this frame, keyed by Salt
    /// and run once per block index, yields a new key plus one block. That block is then encrypted
    /// again and again under the new key, and each result supplies the next output block.
    /// </summary>
    private byte[] DeriveBytes(byte[] input, int length)
    {
        var keySize = engine.Size();

        byte[] hV = new byte[(8 + input.Length + 1 + keySize - 1) / keySize * keySize];
        ByteWordConverter.bxnj((uint)input.Length, hV, 0);
        ByteWordConverter.bxnj((uint)length, hV, 4);
        Array.Copy(input, 0, hV, 8, input.Length);

        hV[8 + input.Length] = 0x80;
        var K = new byte[keyBits / 8 + keySize];

        var chunk = new byte[keySize];
        var cipherK = new byte[keySize];
        int i = 0;

        var key = new byte[keyBits / 8];
        Array.Copy(Salt, 0, key, 0, key.Length);

        var cipher = this.CreateKey(key);
        engine.Initialize(true, cipher);

        // With keyBits 256 and 16-byte blocks the bound is 384 bits, so i runs 0, 1 and 2 and
        // fills the 48-byte K.
        for (; i * keySize * 8 < keyBits + keySize * 8; i++)
        {
            ByteWordConverter.bxnj((uint)i, cipherK, 0);
            this.ComputeBlockMac(chunk, cipherK, hV);
            var c = Math.Min(keySize, K.Length - i * keySize);
            Array.Copy(chunk, 0, K, i * keySize, c);
        }

        var ecKey = new byte[keySize];
        Array.Copy(K, 0, key, 0, key.Length);
        Array.Copy(K, key.Length, ecKey, 0, ecKey.Length);

        K = new byte[length];
        i = 0;
        engine.Initialize(true, this.CreateKey(key));

        for (; i * (keySize) < K.Length; i++)
        {
            // Each block is encrypted in place, so every output block is the encryption of the one
            // before it.
            engine.ProcessBlock(ecKey, 0, ecKey, 0);
            var c = Math.Min(keySize, K.Length - i * keySize);
            System.Array.Copy(ecKey, 0, K, i * keySize, c);
        }

        return K;
    }

    /// <summary>
    /// Encrypts the index block first. Then, for every whole block of data, it combines that block
    /// with the running value and encrypts the result. The first output.Length bytes of the final
    /// value are returned. DeriveBytes pads the data to whole blocks, so no tail is left out here.
    /// </summary>
    private void ComputeBlockMac(byte[] output, byte[] iv, byte[] data)
    {
        int keySize = engine.Size();
        byte[] cipherK = new byte[keySize];

        byte[] encryptedPassword = new byte[keySize];
        engine.ProcessBlock(iv, 0, cipherK, 0);
        for (int i = 0, j = data.Length / keySize; i < j; i++)
        {
            BlockCopier.baqx(keySize, cipherK, 0, data, i * keySize, encryptedPassword, 0);
            engine.ProcessBlock(encryptedPassword, 0, cipherK, 0);
        }

        Array.Copy(cipherK, 0, output, 0, output.Length);
    }

    /// <summary>
    /// The counter is one cipher block long, so this is the block size in bits.
    /// </summary>
    public int BitLength() => this.counter.Length * 8;

    /// <summary>
    /// Limits depend on the mode. Chained engines allow at most 512 bytes per call and 2^31
    /// requests; others allow 32768 bytes and 2^47 requests. Past the request limit the method
    /// returns -1 instead of writing output, so a reseed is needed first. A length that is too long
    /// throws.
    /// </summary>
    public int Generate(byte[] output, int offset, int length, byte[] seed, bool reseed)
    {
        if (this.isChainedMode)
        {
            if (this.blockCounter > SeededCipherStream.ChainedBlockLimit)
            {
                return -1;
            }
            if (length > SeededCipherStream.ChainedBufferBits / 8)
            {
                throw new ArgumentException("Buffer is too long " + SeededCipherStream.ChainedBufferBits, nameof(length));
            }
        }
        else
        {
            if (this.blockCounter > SeededCipherStream.BlockLimit)
            {
                return -1;
            }
            if (length > SeededCipherStream.BufferBits / 8)
            {
                throw new ArgumentException("Buffer is too long " + SeededCipherStream.BufferBits, nameof(length));
            }
        }

        // A reseed consumes the seed itself, so the seed is not also applied as extra input below.
        if (reseed)
        {
            this.Reseed(seed);
            seed = null;
        }

        // Extra input is condensed and mixed into the key and counter before any output is made.
        if (seed != null)
        {
            seed = this.DeriveBytes(seed, this.seedBits / 8);
            this.DeriveKeyAndCounter(seed, blockKey, counter);
        }
        else
        {
            seed = new byte[this.seedBits];
        }

        var r = new byte[counter.Length];
        engine.Initialize(true, this.CreateKey(blockKey));

        // The loop runs length / blockSize + 1 times and skips any step that has nothing left to
        // copy. With 16-byte blocks, 40 bytes copy 16, 16 and 8, while 32 bytes copy 16 and 16 and
        // skip the third step.
        for (int i = 0, c = length / r.Length; i <= c; i++)
        {
            int m = Math.Min(r.Length, length - i * r.Length);
            if (m == 0)
            {
                continue;
            }

            this.IncrementCounter(counter);

            engine.ProcessBlock(counter, 0, r, 0);
            Array.Copy(r, 0, output, offset + i * r.Length, m);
        }

        // The key and counter are replaced after every request. The request count rises by one per
        // call, not per block.
        this.DeriveKeyAndCounter(seed, blockKey, counter);
        blockCounter++;

        // Returns the number of bits written.
        return length * 8;
    }


    public void Seed(byte[] seed)
    {
        Reseed(seed);
    }

    private bool IsChainedMode(IStreamDecoder decoder)
    {
        // Only the engine's algorithm name decides the mode, and the comparison is exact and
        // case-sensitive.
        return decoder.AlgorithmName().Equals("CFB") || decoder.AlgorithmName().Equals("CBC");
    }

    /// <summary>
    /// A chained engine with a 168-bit key counts as 112 effective bits, and an engine named "ECB"
    /// counts at its full key length. Anything else gives -1, which fails the constructor's check
    /// for any requirement of 0 or more.
    /// </summary>
    private int GetEffectiveKeyBits(IStreamDecoder decoder, int bits)
    {
        if (IsChainedMode(decoder) && bits == 168)
        {
            return 112;
        }
        if (decoder.AlgorithmName().Equals("ECB"))
        {
            return bits;
        }
        return -1;
    }


    /// <summary>
    /// Non-chained engines get the material unchanged. Chained engines get 21 bytes spread into 24:
    /// the 7-byte slices at offsets 0, 7 and 14 become 8 bytes each at 0, 8 and 16.
    /// </summary>
    private KeyMaterial6 CreateKey(byte[] material)
    {
        if (!isChainedMode)
        {
            return new KeyMaterial6(material);
        }

        byte[] expanded = new byte[24];
        ExpandKeyBlock(material, 0, expanded, 0);
        ExpandKeyBlock(material, 7, expanded, 8);
        ExpandKeyBlock(material, 14, expanded, 16);

        return new KeyMaterial6(expanded);
    }

    /// <summary>
    /// Spreads 56 source bits over the top seven bits of eight bytes, seven bits per byte, so each
    /// byte's lowest bit is zero before xha.ezdz processes the eight bytes.
    /// </summary>
    private void ExpandKeyBlock(byte[] source, int offset, byte[] target, int targetOffset)
    {
        target[targetOffset + 0] = (byte)(((source[0 + offset] & 0xFE)));
        target[targetOffset + 1] = (byte)(((source[0 + offset] & 0x01) << 7) | ((source[1 + offset] & 0xFC) >> 1));
        target[targetOffset + 2] = (byte)(((source[1 + offset] & 0x03) << 6) | ((source[2 + offset] & 0xF8) >> 2));
        target[targetOffset + 3] = (byte)(((source[2 + offset] & 0x07) << 5) | ((source[3 + offset] & 0xF0) >> 3));
        target[targetOffset + 4] = (byte)(((source[3 + offset] & 0x0F) << 4) | ((source[4 + offset] & 0xE0) >> 4));
        target[targetOffset + 5] = (byte)(((source[4 + offset] & 0x1F) << 3) | ((source[5 + offset] & 0xC0) >> 5));
        target[targetOffset + 6] = (byte)(((source[5 + offset] & 0x3F) << 2) | ((source[6 + offset] & 0x80) >> 6));
        target[targetOffset + 7] = (byte)(((source[6 + offset] & 0x7F) << 1));

        xha.ezdz(target, targetOffset, 8);
    }
}
