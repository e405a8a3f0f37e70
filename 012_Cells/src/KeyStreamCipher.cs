/*
 * A byte stream cipher that XORs each input byte with the next byte of a generated keystream, so
 * the same call encrypts and decrypts and forEncryption has no effect. Initialize accepts only
 * KeyBytes and passes the key to SetKey. SetKey clears all state, packs the key into results,
 * mixes it into the 256-word engineState and generates one block. Transform and TransformBlock
 * share index, a position in the 1024-byte keyStream; whenever it wraps to 0, GenerateBlock
 * refills results, which is then turned into bytes. Reset repeats SetKey with the stored key,
 * restarting the keystream from its first byte.
 */
using System;

internal sealed class KeyStreamCipher : IStreamCipher
{
    private static readonly int MixSize = 8;

    /// <summary>
    /// 8 &lt;&lt; 5 = 256 words of state; keyStream holds 256 &lt;&lt; 2 = 1024 bytes, which is one
    /// block of results as bytes.
    /// </summary>
    private static readonly int StateSize = MixSize << 5;

    private uint[] engineState;

    private byte[] keyStream = new byte[StateSize << 2];

    private uint[] results;

    private uint accumulatorA;

    private uint accumulatorB;

    private uint counter;

    private int index;

    private byte[] workingKey;

    private bool initialised;

    public void Initialize(bool forEncryption, CipherParameters parameters)
    {
        if (!(parameters is KeyBytes))
        {
            throw new ArgumentException(StringPool.Lookup(-188396188) + StreamUtil.GetTypeName(parameters), StringPool.Lookup(-188396204));
        }
        KeyBytes key = (KeyBytes)parameters;
        SetKey(key.GetKey());
    }

    public byte Transform(byte input)
    {
        if (index == 0)
        {
            GenerateBlock();
            keyStream = ArrayUtil.bgqy(results);
        }
        byte output = (byte)(keyStream[index] ^ input);
        // Masking with 1023 wraps position 1023 + 1 back to 0, so the next byte triggers a fresh
        // block.
        index = index + 1 & 1023;
        return output;
    }

    public void TransformBlock(byte[] input, int inOffset, int length, byte[] output, int outOffset)
    {
        // Refuses to run before a key is set. Positions carry over between calls, so splitting
        // data over several calls gives the same output as a single call.
        if (!initialised)
        {
            throw new System.InvalidOperationException(GetText() + StringPool.Lookup(-188386748));
        }
        ArgumentGuard.CheckInputLength(input, inOffset, length, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(output, outOffset, length, StringPool.Lookup(-188389629));
        for (int i = 0; i < length; i++)
        {
            if (index == 0)
            {
                GenerateBlock();
                keyStream = ArrayUtil.bgqy(results);
            }
            output[i + outOffset] = (byte)(keyStream[index] ^ input[i + inOffset]);
            index = index + 1 & 1023;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
    {
        return StringPool.Lookup(-188396199);
    }

    public void Reset()
    {
        SetKey(workingKey);
    }

    private void SetKey(byte[] key)
    {
        workingKey = key;
        if (engineState == null)
        {
            engineState = new uint[StateSize];
        }
        if (results == null)
        {
            results = new uint[StateSize];
        }
        for (int i = 0; i < StateSize; i++)
        {
            engineState[i] = results[i] = 0u;
        }
        accumulatorA = accumulatorB = counter = 0u;
        index = 0;
        // Key bytes are copied into a zeroed buffer and read four at a time by bgrc into the start
        // of results.
        byte[] paddedKey = new byte[key.Length + (key.Length & 3)];
        Array.Copy(key, 0, paddedKey, 0, key.Length);
        for (int i = 0; i < paddedKey.Length; i += 4)
        {
            results[i >> 2] = ArrayUtil.bgrc(paddedKey, i);
        }
        uint[] mixer = new uint[MixSize];
        for (int i = 0; i < MixSize; i++)
        {
            // Every mix word starts from the same constant and is stirred four times before any
            // key words are added.
            mixer[i] = 2654435769u;
        }
        for (int i = 0; i < 4; i++)
        {
            Mix(mixer);
        }
        // The first pass adds key words from results, and the second adds the first pass's
        // engineState, so every state word depends on the whole key.
        for (int pass = 0; pass < 2; pass++)
        {
            for (int offset = 0; offset < StateSize; offset += MixSize)
            {
                for (int k = 0; k < MixSize; k++)
                {
                    mixer[k] += pass < 1 ? results[offset + k] : engineState[offset + k];
                }
                Mix(mixer);
                for (int k = 0; k < MixSize; k++)
                {
                    engineState[offset + k] = mixer[k];
                }
            }
        }
        // Advances the state once. Because index is still 0, the first Transform call generates
        // another block before any keystream byte is used.
        GenerateBlock();
        initialised = true;
    }

    private void GenerateBlock()
    {
        accumulatorB += ++counter;
        for (int i = 0; i < StateSize; i++)
        {
            uint x = engineState[i];
            // The shift applied to accumulatorA cycles through 13 left, 6 right, 2 left and 16
            // right as i advances.
            switch (i & 3)
            {
                case 0:
                    accumulatorA ^= accumulatorA << 13;
                    break;
                case 1:
                    accumulatorA ^= accumulatorA >> 6;
                    break;
                case 2:
                    accumulatorA ^= accumulatorA << 2;
                    break;
                case 3:
                    accumulatorA ^= accumulatorA >> 16;
                    break;
            }
            accumulatorA += engineState[i + 128 & 255];
            uint y;
            // Masking with 255 keeps every lookup inside the 256-word state, and i + 128 picks the
            // word half the array away.
            engineState[i] = y = engineState[(x >> 2) & 255u] + accumulatorA + accumulatorB;
            results[i] = accumulatorB = engineState[(y >> 10) & 255u] + x;
        }
    }

    /// <summary>
    /// Each step adds or XORs a shifted neighbour into a word and then feeds that word forward, so
    /// a change in one word spreads to all eight.
    /// </summary>
    private void Mix(uint[] x)
    {
        x[0] ^= x[1] << 11;
        x[3] += x[0];
        x[1] += x[2];
        x[1] ^= x[2] >> 2;
        x[4] += x[1];
        x[2] += x[3];
        x[2] ^= x[3] << 8;
        x[5] += x[2];
        x[3] += x[4];
        x[3] ^= x[4] >> 16;
        x[6] += x[3];
        x[4] += x[5];
        x[4] ^= x[5] << 10;
        x[7] += x[4];
        x[5] += x[6];
        x[5] ^= x[6] >> 4;
        x[0] += x[5];
        x[6] += x[7];
        x[6] ^= x[7] << 8;
        x[1] += x[6];
        x[7] += x[0];
        x[7] ^= x[0] >> 9;
        x[2] += x[7];
        x[0] += x[1];
    }
}
