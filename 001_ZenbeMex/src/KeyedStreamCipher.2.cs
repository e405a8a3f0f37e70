/*
 * XORs data with bytes from a keyed generator, so encoding and decoding are the same operation.
 * SetOptions or Reset calls Initialize, which seeds a 256-word memory from the key. Each
 * GenerateResults call then produces 256 result words, laid out big-endian as a 1024-byte key
 * stream. DecodeByte and DecodeBlock share index, and whenever it is back at zero a new batch is
 * generated.
 */
using System;

#pragma warning disable CS1591

internal sealed class KeyedStreamCipher : IDecoder
{
    private uint[] memory;

    private uint[] results;

    private uint accumulator;

    private uint lastResult;

    private uint counter;

    private static readonly int MixWords = 8;

    /// <summary>
    /// 8 &lt;&lt; 5 gives 256 words in memory and results; keyStream holds 256 &lt;&lt; 2 = 1024
    /// bytes.
    /// </summary>
    private static readonly int StateSize = MixWords << 5;

    private int index;

    private byte[] workingKey;

    private bool initialized;

    private byte[] keyStream = new byte[StateSize << 2];

    public void SetOptions(bool forEncryption, ICipherParameters parameters)
    {
        // Only a KeyParameter is accepted; the forEncryption flag is ignored because XOR works
        // both ways.
        if (!(parameters is KeyParameter))
        {
            throw new ArgumentException(StringTable2.Lookup(-2078006655) + TypeNameFormatter2.GetTypeName(parameters), StringTable2.Lookup(-2078006575));
        }
        KeyParameter keyParameter = (KeyParameter)parameters;
        Initialize(keyParameter.GetKey());
    }

    public byte DecodeByte(byte input)
    {
        if (index == 0)
        {
            GenerateResults();
            keyStream = EndianBitConverter.GetUInt32ArrayBigEndianBytes(results);
        }
        byte output = (byte)((uint)keyStream[index] ^ (uint)input);
        // Masking with 0x3FF wraps 1023 to 0, matching the 1024-byte key stream.
        index = index + 1 & 0x3FF;
        return output;
    }

    public void DecodeBlock(byte[] input, int inOffset, int length, byte[] output, int outOffset)
    {
        // Throws until Initialize has run.
        if (!initialized)
        {
            throw new InvalidOperationException(GetName() + StringTable2.Lookup(-2078004800));
        }
        ArgumentChecks.CheckInputRange(input, inOffset, length, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckOutputRange(output, outOffset, length, StringTable2.Lookup(-2076847580));
        for (int i = 0; i < length; i++)
        {
            if (index == 0)
            {
                GenerateResults();
                keyStream = EndianBitConverter.GetUInt32ArrayBigEndianBytes(results);
            }
            output[i + outOffset] = (byte)((uint)keyStream[index] ^ (uint)input[i + inOffset]);
            index = index + 1 & 0x3FF;
        }
    }

    public string GetName()
    {
        return StringTable2.Lookup(-2078006578);
    }

    public void Reset()
    {
        // Restarts the generator from the stored key, so the key stream repeats from its
        // beginning.
        Initialize(workingKey);
    }

    private void Initialize(byte[] key)
    {
        workingKey = key;
        if (memory == null)
        {
            memory = new uint[StateSize];
        }
        if (results == null)
        {
            results = new uint[StateSize];
        }
        for (int i = 0; i < StateSize; i++)
        {
            memory[i] = (results[i] = 0u);
        }
        accumulator = (lastResult = (counter = 0u));
        index = 0;
        // The key is zero-padded to a multiple of 4 bytes (for example, 5 bytes become 8) and read
        // as little-endian words into results.
        byte[] padded = new byte[(key.Length + 3) & ~3];
        Array.Copy(key, 0, padded, 0, key.Length);
        for (int i = 0; i < padded.Length; i += 4)
        {
            results[i >> 2] = EndianBitConverter.ReadUInt32LittleEndianAt(padded, i);
        }
        uint[] mix = new uint[MixWords];
        for (int i = 0; i < MixWords; i++)
        {
            // Every mix word starts at the same constant, and four Mix rounds then scramble it
            // before the key is absorbed.
            mix[i] = 2654435769u;
        }
        for (int i = 0; i < 4; i++)
        {
            Mix(mix);
        }
        // Pass 0 adds key words from results and pass 1 adds the memory written by pass 0, 8 words
        // at a time. Because mix carries over between chunks and passes, every memory word ends up
        // depending on the whole key.
        for (int pass = 0; pass < 2; pass++)
        {
            for (int offset = 0; offset < StateSize; offset += MixWords)
            {
                for (int j = 0; j < MixWords; j++)
                {
                    mix[j] += ((pass >= 1) ? memory[offset + j] : results[offset + j]);
                }
                Mix(mix);
                for (int j = 0; j < MixWords; j++)
                {
                    memory[offset + j] = mix[j];
                }
            }
        }
        GenerateResults();
        initialized = true;
    }

    private void GenerateResults()
    {
        // counter advances once per batch and is added into lastResult before the 256 steps.
        uint next = counter + 1;
        counter = next;
        lastResult += next;
        for (int i = 0; i < StateSize; i++)
        {
            uint previous = memory[i];
            switch (i & 3)
            {
                case 0:
                    accumulator ^= accumulator << 13;
                    break;
                case 1:
                    accumulator ^= accumulator >> 6;
                    break;
                case 2:
                    accumulator ^= accumulator << 2;
                    break;
                case 3:
                    accumulator ^= accumulator >> 16;
                    break;
            }
            accumulator += memory[(i + 128) % StateSize];
            uint mixed;
            // The old memory word, shifted right by 2, picks the word that builds the new memory
            // value. That new value, shifted right by 10, picks the word that becomes both the
            // output and the next lastResult.
            memory[i] = (mixed = memory[(int)(unchecked((ulong)previous) >> 2) % StateSize] + accumulator + lastResult);
            uint[] output = results;
            uint value = lastResult = memory[(int)(unchecked((ulong)mixed) >> 10) % StateSize] + previous;
            output[i] = value;
        }
    }

    private void Mix(uint[] state)
    {
        // Applies a fixed sequence of shifts, XORs and additions over the eight words, updating
        // the array in place.
        state[0] ^= state[1] << 11;
        state[3] += state[0];
        state[1] += state[2];
        state[1] ^= state[2] >> 2;
        state[4] += state[1];
        state[2] += state[3];
        state[2] ^= state[3] << 8;
        state[5] += state[2];
        state[3] += state[4];
        state[3] ^= state[4] >> 16;
        state[6] += state[3];
        state[4] += state[5];
        state[4] ^= state[5] << 10;
        state[7] += state[4];
        state[5] += state[6];
        state[5] ^= state[6] >> 4;
        state[0] += state[5];
        state[6] += state[7];
        state[6] ^= state[7] << 8;
        state[1] += state[6];
        state[7] += state[0];
        state[7] ^= state[0] >> 9;
        state[2] += state[7];
        state[0] += state[1];
    }
}
