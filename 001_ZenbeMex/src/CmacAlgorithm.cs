using System;

/**
 * CMAC/OMAC1 - a block cipher mode of operation from NIST SP 800-38B.
 */
internal sealed class CmacAlgorithm : ITextStream
{
    /// <summary>
    /// Only 8-byte and 16-byte blocks are accepted. The MAC is the first macSize bytes of the last
    /// cipher block, and the sub-keys are derived from encrypting the zero block.
    /// </summary>
    private byte[] zeroBlock;
    private byte[] macBlock;
    private byte[] buffer;
    private int bufferOffset;
    private IReadableCursor cipher;
    private int macSize;
    private byte[] subKeySource;
    private byte[] firstSubKey;
    private byte[] secondSubKey;

    /**
    * create a standard MAC based on a CBC block cipher (64 or 128 bit block).
    * This will produce an authentication code the length of the block size
    * of the cipher.
    *
    * @param cipher the cipher to be used as the basis of the MAC generation.
    */
    public CmacAlgorithm(IHashSource cipher)
        : this(cipher, cipher.GetHashSize() * 8)
    {
    }

    // <summary> * create a standard MAC based on a CBC block cipher (64 or 128
    // bit block). * This will produce an authentication code the length of the
    // block size * of the cipher. * * @param cipher the cipher to be used as the
    // basis of the MAC generation. * @param macSizeInBits the size of the MAC in
    // bits, must be a multiple of 8 and @le; the block size in bits. */
    public CmacAlgorithm(IHashSource cipher, int macSizeInBits)
    {
        if (macSizeInBits % 8 != 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077769341));
        }

        if (macSizeInBits > (cipher.GetHashSize() * 8))
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077769306) + (cipher.GetHashSize() * 8));
        }

        // The sub-key constants in ComputeSubKey are defined only for 8-byte and 16-byte blocks.
        if (cipher.GetHashSize() != 8 && cipher.GetHashSize() != 16)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077769219));
        }

        this.cipher = new CipherFeedbackTransform(cipher);
        this.macSize = macSizeInBits / 8;
        this.macBlock = new byte[cipher.GetHashSize()];
        this.buffer = new byte[cipher.GetHashSize()];
        this.zeroBlock = new byte[cipher.GetHashSize()];
        this.bufferOffset = 0;
    }

    public string ReadText()
    {
        return cipher.GetAlgorithmName();
    }

    /// <summary>
    /// Shifts the input block left by one bit into the output block and returns the carried-out bit.
    /// </summary>
    private static int ShiftLeft(byte[] input, byte[] output)
    {
        int i = input.Length;
        uint carry = 0;

        // Walks from the last byte toward the first, so each byte's top bit carries into the byte
        // before it, which makes the block a big-endian shift.
        while (--i >= 0)
        {
            uint next = input[i];
            output[i] = (byte)((next << 1) | carry);
            carry = (next >> 7) & 1;
        }

        return (int)carry;
    }

    /**
    * Calculate the CMAC sub keys. * All arrays need to be the same length as the cipher block size
    * * [in] input Input block the sub-key value is based on. * [out] next Output block where the calculated sub-key value is put. */
    private static byte[] ComputeSubKey(byte[] d)
    {
        byte[] next = new byte[d.Length];
        int carry = ShiftLeft(d, next);

        // Reduction constants from the CMAC specification: 0x87 for 128-bit blocks and 0x1B for
        // 64-bit blocks.
        int xor = d.Length == 16 ? 0x87 : 0x1B;

        // Applies the constant without a branch. With carry 1 the shift is 0 and the constant is
        // XORed in; with carry 0 the shift is 8 and the XOR becomes 0.
        next[d.Length - 1] ^= (byte)(xor >> ((1 - carry) << 3));

        return next;
    }

    public void Attach(ICipherParameters param)
    {
        if (param is KeyParameter)
        {
            cipher.Initialize(true, param);
            // The sub-keys are built from L = E(K, 0^n): K1 = dbl(L) and K2 = dbl(K1).
            subKeySource = new byte[zeroBlock.Length];
            cipher.Transform(zeroBlock, 0, subKeySource, 0);
            firstSubKey = ComputeSubKey(subKeySource);
            secondSubKey = ComputeSubKey(firstSubKey);
        } else if (param != null)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077769714), StringTable2.Lookup(-2077769638));
        }

        // A null parameter keeps the existing key and sub-keys and only resets the state.
        Flush();
    }

    /**
    * return the size, in bytes, of the mac we produce by this algorithm.
    */
    public int GetPosition()
    {
        return macSize;
    }

    /**
    * process a single byte.
    *
    * @param in the byte to be processed.
    */
    public void WriteByte(byte d)
    {
        // A full block is encrypted only when another byte arrives, so the last block stays
        // buffered for the special handling in ReadBytes.
        if (bufferOffset == buffer.Length)
        {
            cipher.Transform(buffer, 0, macBlock, 0);
            bufferOffset = 0;
        }

        buffer[bufferOffset++] = d;
    }

    /**
    * process a range of bytes.
    *
    * @param in the array containing the data to be processed.
    * @param inOff the offset into the in array where the data to be processed starts.
    * @param len the number of bytes to be processed.
    */
    public void WriteBytes(byte[] d, int e, int x)
    {
        if (x < 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076847602));
        }

        int blockSize = cipher.GetHashSize();
        int gapLength = blockSize - bufferOffset;

        // Uses a strict greater-than, and the loop below also stops at exactly blockSize. This
        // keeps one final full block buffered instead of encrypting it.
        if (x > gapLength)
        {
            System.Array.Copy(d, e, buffer, bufferOffset, gapLength);

            cipher.Transform(buffer, 0, macBlock, 0);

            bufferOffset = 0;
            x -= gapLength;
            e += gapLength;

            while (x > blockSize)
            {
                cipher.Transform(d, e, macBlock, 0);
                x -= blockSize;
                e += blockSize;
            }
        }

        // When x is zero nothing is copied; a negative x is rejected above.
        System.Array.Copy(d, e, buffer, bufferOffset, x);

        bufferOffset += x;
    }

    // <summary> * Process the last block in the buffer. * * [in] out the array
    // the MAC is to be output to. * [in] outOff the offset into the out buffer
    // the output is to start at. * * [out] the number of bytes placed into the
    // out buffer. */
    public int ReadBytes(byte[] d, int e)
    {
        int blockSize = cipher.GetHashSize();
        byte[] subKey;

        // A complete final block uses K1. A partial or empty block is padded and uses K2, as CMAC
        // requires; with empty input the whole block is padding.
        if (bufferOffset == blockSize)
        {
            // No padding needed.
            subKey = firstSubKey;
        } else
        {
            new CipherPadding().AddPadding(buffer, bufferOffset);

            subKey = secondSubKey;
        }

        // Loops over the full block length, not just bufferOffset, because the padding has filled
        // the rest of the buffer.
        for (int i = 0; i < macBlock.Length; i++)
        {
            buffer[i] ^= subKey[i];
        }

        cipher.Transform(buffer, 0, macBlock, 0);

        // output first bytes of the MAC block
        System.Array.Copy(macBlock, 0, d, e, macSize);

        // reset
        Flush();

        return macSize;
    }

    /**
     * Reset the mac generator.
     */
    public void Flush()
    {
        /*
        * clean the buffer.
        */
        System.Array.Clear(buffer, 0, buffer.Length);

        /*
        * reset the underlying cipher.
        */
        this.bufferOffset = 0;
        // Resetting the cipher chain matters here, so the next message does not carry over state
        // from the previous one.
        cipher.ResetBuffers();
    }
}
