/*
 * Adds a nibble-shadow padding around another ICipherTransform. Apply hands the parameters to the
 * engine and reads the modulus bit length from the key, and its direction flag picks Transform's
 * path. EncodeBlock repeats the message, pairs each byte with a shadow byte, marks where the
 * message starts and fixes the edge bits before the engine runs. DecodeBlock reverses these steps,
 * checks each one and stores the recovered pad bit count.
 */
using System;
using Aspose.Cells;
internal sealed class PaddingScheme : ICipherTransform
{
    private static readonly BigNumber2 ModBase;
    private static readonly BigNumber2 ModResidue;
    private static readonly byte[] Shadows;
    private static readonly byte[] InverseShadows;
    private readonly ICipherTransform engine;
    private bool forEncryption;
    private int bitSize;
    private int padBits;
    private BigNumber2 modulus;
    public PaddingScheme(ICipherTransform a)
    {
        engine = a;
    }

    public string Label()
    {
        return engine.Label() + StringPool.Lookup(-188383504);
    }

    public ICipherTransform InnerEncoder()
    {
        return engine;
    }

    public void Apply(bool a, CipherParameters b)
    {
        KeyHolder key;
        if (b is AuthOptionsWrapper)
        {
            key = (KeyHolder)((AuthOptionsWrapper)b).GetParameters();
        }
        else
        {
            key = (KeyHolder)b;
        }
        engine.Apply(a, b);
        modulus = key.GetModulus();
        bitSize = modulus.BitLength();
        forEncryption = a;
    }

    /// <summary>
    /// Encoding takes half the engine size, rounded up, because the shadows double each byte: 128
    /// gives 64.
    /// </summary>
    public int Offset()
    {
        int size = engine.Offset();
        if (forEncryption)
        {
            return (size + 1) / 2;
        }
        return size;
    }

    public int Count()
    {
        int size = engine.Count();
        if (forEncryption)
        {
            return size;
        }
        return (size + 1) / 2;
    }

    public void PadLength(int a)
    {
        if (a > 7)
        {
            throw new ArgumentException(StringPool.Lookup(-188383544));
        }
        padBits = a;
    }

    public int PadLength()
    {
        return padBits;
    }

    public byte[] Transform(byte[] a, int b, int e)
    {
        if (forEncryption)
        {
            return EncodeBlock(a, b, e);
        }
        return DecodeBlock(a, b, e);
    }

    private byte[] EncodeBlock(byte[] a, int b, int e)
    {
        byte[] block = new byte[(bitSize + 7) / 8];
        int padMarker = padBits + 1;
        int length = e;
        int halfLength = (bitSize + 13) / 16;
        int filled = 0;
        // With bitSize 1024 (a 128-byte block and halfLength 64) and 20 message bytes, copies land
        // at 108, 88 and 68, and the last pass puts the message's final 4 bytes at 64.
        while (filled < halfLength)
        {
            if (filled > halfLength - length)
            {
                Array.Copy(a, b + e - (halfLength - filled), block, block.Length - halfLength, halfLength - filled);
            }
            else
            {
                Array.Copy(a, b, block, block.Length - (filled + length), length);
            }
            filled += length;
        }
        // The read index block.Length - halfLength + i/2 never falls behind the write index, so
        // the upper half can be spread in place into shadow/value pairs.
        for (int i = block.Length - 2 * halfLength; i != block.Length; i += 2)
        {
            byte value = block[block.Length - halfLength + i / 2];
            block[i] = (byte)(Shadows[(value & 255) >> 4] << 4 | Shadows[value & 15]);
            block[i + 1] = value;
        }
        // This shadow byte pairs with the first byte of the rightmost message copy. XOR with
        // padBits + 1 marks where the message starts, and DecodeBlock looks for that mark.
        block[block.Length - 2 * length] ^= (byte)padMarker;
        block[block.Length - 1] = (byte)(block[block.Length - 1] << 4 | 6);
        // A bitSize of 1024 gives shift 1, so the top bit is cleared and the next one set. A
        // bitSize of 1025 gives shift 8, so byte 0 is zeroed and the engine starts at byte 1.
        int shift = 8 - (bitSize - 1) % 8;
        int start = 0;
        if (shift != 8)
        {
            block[0] &= (byte)(255 >> shift);
            block[0] |= (byte)(128 >> shift);
        }
        else
        {
            block[0] = 0;
            block[1] |= 128;
            start = 1;
        }
        return engine.Transform(block, start, block.Length - start);
    }

    private byte[] DecodeBlock(byte[] a, int b, int e)
    {
        byte[] block = engine.Transform(a, b, e);
        int padMarker = 1;
        int halfLength = (bitSize + 13) / 16;
        BigNumber2 value = new BigNumber2(1, block);
        BigNumber2 result;
        // Accepts either the value or modulus minus value, whichever has the expected residue; if
        // neither has it, it throws.
        if (value.Mod(ModBase).Equals(ModResidue))
        {
            result = value;
        }
        else
        {
            result = modulus.Subtract(value);
            if (!result.Mod(ModBase).Equals(ModResidue))
            {
                throw new CryptoException2(StringPool.Lookup(-188383526));
            }
        }
        block = result.ToByteArray();
        if ((block[block.Length - 1] & 15) != 6)
        {
            throw new CryptoException2(StringPool.Lookup(-188386964));
        }
        // The trailing byte lost its high nibble to the 6 marker, so that nibble is rebuilt from
        // the preceding shadow byte through InverseShadows.
        block[block.Length - 1] = (byte)((ushort)(block[block.Length - 1] & 255) >> 4 | InverseShadows[(block[block.Length - 2] & 255) >> 4] << 4);
        block[0] = (byte)(Shadows[(block[1] & 255) >> 4] << 4 | Shadows[block[1] & 15]);
        bool markerFound = false;
        int markerIndex = 0;
        // Exactly one shadow mismatch is allowed, and its XOR is the marker. A second mismatch
        // throws. With no mismatch, markerIndex stays 0 and padBits becomes 0.
        for (int i = block.Length - 1; i >= block.Length - 2 * halfLength; i -= 2)
        {
            int expected = Shadows[(block[i] & 255) >> 4] << 4 | Shadows[block[i] & 15];
            if (((block[i - 1] ^ expected) & 255) != 0)
            {
                if (!markerFound)
                {
                    markerFound = true;
                    padMarker = (block[i - 1] ^ expected) & 255;
                    markerIndex = i - 1;
                }
                else
                {
                    throw new CryptoException2(StringPool.Lookup(-188387000));
                }
            }
        }
        block[markerIndex] = 0;
        byte[] output = new byte[(block.Length - markerIndex) / 2];
        for (int i = 0; i < output.Length; i++)
        {
            output[i] = block[2 * i + markerIndex + 1];
        }
        padBits = padMarker - 1;
        return output;
    }
}
