using System;

/// <summary>
/// 256-bit hash digest built on a block cipher.
/// </summary>
internal sealed class HashEngine2 : IByteStream, INodeCloner
{
    #region Fields

    // Block is a multiple of this size
    const int AppLen = 32;
    /// <summary>
    /// Number of bytes waiting in buffer, 0 to 31; it drops back to 0 whenever a full 32-byte block
    /// is processed.
    /// </summary>
    private int bufferOffset;
    private ulong byteCount;
    private byte[] sBox;
    private byte[] hash = new byte[32];

    // Bit length of the processed input
    private byte[] lengthBlock = new byte[32];
    private byte[] message = new byte[32];

    // Checksum state
    private byte[] checksum = new byte[32];
    /// <summary>
    /// Only indexes 1 to 3 are read, by ProcessBlock. Flush zeroes 1 and 3 and loads RoundConstant
    /// into 2.
    /// </summary>
    private byte[][] constants = CreateConstants();

    // Buffer for remaining input
    private byte[] buffer = new byte[32];
    private readonly IHashSource cipher = new BlockCipherEngine();

    private byte[] transposed = new byte[32];
    private byte[] shifted = new byte[8];

    internal short[] wordsIn = new short[16];
    internal short[] wordsOut = new short[16];
    internal byte[] work = new byte[32];
    internal byte[] keyState = new byte[32];
    internal byte[] stateB = new byte[32];
    internal byte[] xorBlock = new byte[32];

    #endregion

    /// <summary>
    /// Standard constructor
    /// </summary>
    public HashEngine2()
        : base()
    {
        // The cipher starts with a null key and this S-box. Encrypt re-initialises it with a new
        // key for every 8-byte step.
        sBox = BlockCipherEngine.GetSBox(StringTable2.Lookup(-2077999983));
        cipher.Initialize(true, new PayloadWrapper(null, sBox));
        Flush();
    }

    /// <summary>
    /// Constructor that uses the given S-box.
    /// </summary>
    public HashEngine2(byte[] sBoxData)
        : base()
    {
        sBox = ByteArrayHelper.Clone(sBoxData);
        cipher.Initialize(true, new PayloadWrapper(null, sBox));
        Flush();
    }

    /// <summary>
    /// Copy constructor. This will copy the state of the provided
    /// message digest.
    /// </summary>
    public HashEngine2(HashEngine2 other) : base()
    {
        CopyFrom(other);
    }

    private static readonly byte[] RoundConstant =
    {
        0, 255, 0, 255, 0, 255, 0, 255, 255,
        0, 255, 0, 255, 0, 255, 0, 0, 255,
        255, 0, 255, 0, 0, 255, 255, 0, 0,
        0, 255, 255, 0, 255
    };

    private static byte[][] CreateConstants()
    {
        var result = new byte[4][];
        for (var i = 0; i < 4; i++)
        {
            result[i] = new byte[32];
        }
        return result;
    }

    #region "Digest"

    /// <summary>Return the algorithm name</summary>
    /// <returns>the algorithm name</returns>
    public string GetText()
    {
        return StringTable2.Lookup(-2077999985);
    }

    /// <summary>Return the digest size in bytes</summary>
    /// <returns>the digest size in bytes</returns>
    public int GetPosition()
    {
        return AppLen;
    }

    /// <summary> update the message digest with a single byte.</summary>
    public void WriteByte(byte input)
    {
        buffer[bufferOffset++] = input;

        // A full block is added to the checksum before compression, so the checksum sums the raw
        // message blocks.
        if (bufferOffset == buffer.Length)
        {
            AddToChecksum(buffer);
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }

        byteCount++;
    }

    /// <summary> update the message digest with a block of bytes.</summary>
    /// <param name="input">the byte array containing the data.</param>
    /// <param name="offset">the offset into the byte array where the data starts.</param>
    /// <param name="length">the length of the data.</param>
    public void WriteChunk(byte[] input, int offset, int length)
    {
        //
        // fill the current word
        //
        while ((bufferOffset != 0) && (length > 0))
        {
            WriteByte(input[offset]);
            offset++;
            length--;
        }

        //
        // process whole words.
        //
        while (length >= buffer.Length)
        {
            // Whole blocks bypass WriteByte, so byteCount is advanced here by hand.
            Array.Copy(input, offset, buffer, 0, buffer.Length);

            AddToChecksum(buffer);
            ProcessBlock(buffer, 0);

            offset += buffer.Length;
            length -= buffer.Length;
            byteCount += (uint)buffer.Length;
        }

        //
        // load in the remainder.
        //
        while (length > 0)
        {
            WriteByte(input[offset]);
            offset++;
            length--;
        }
    }

    /// <summary>
    /// returns a block from the current array
    /// after transposition
    /// </summary>
    private byte[] Transpose(byte[] input)
    {
        int offset = 0;
        // Example: output bytes 0 to 3 are input[0], input[8], input[16], input[24], and output
        // byte 4 is input[1]. The shared transposed array is returned, so each call overwrites the
        // previous result.
        for (int i = 0; i < 8; i++)
        {
            transposed[offset++] = input[i];
            transposed[offset++] = input[i + 8];
            transposed[offset++] = input[i + 16];
            transposed[offset++] = input[i + 24];
        }
        return transposed;
    }

    /// <summary>
    /// shifts the block by 8 bytes, appending the xor of its first two 8-byte parts
    /// </summary>
    private byte[] Shift(byte[] input)
    {
        // With the block as 8-byte words y1..y4, the result is y2, y3, y4, y1^y2. The block is
        // changed in place and returned, not copied.
        for (int i = 0; i < 8; i++)
        {
            shifted[i] = (byte)(input[i] ^ input[i + 8]);
        }

        System.Array.Copy(input, 8, input, 0, 24);
        System.Array.Copy(shifted, 0, input, 24, 8);

        return input;
    }

    private void Encrypt(byte[] key, byte[] output, int outOffset, byte[] input, int inOffset)
    {
        cipher.Initialize(true, new KeyParameter(key));
        cipher.Transform(input, inOffset, output, outOffset);
    }

    /// <summary>
    /// Reads the block as sixteen little-endian 16-bit words. They move down one place, and the new
    /// last word is the XOR of words 0, 1, 2, 3, 12 and 15.
    /// </summary>
    private void Psi(byte[] block)
    {
        BytesToShorts(block, wordsIn);
        wordsOut[15] = (short)(wordsIn[0] ^ wordsIn[1] ^ wordsIn[2] ^
            wordsIn[3] ^ wordsIn[12] ^ wordsIn[15]);
        System.Array.Copy(wordsIn, 1, wordsOut, 0, 15);
        ShortsToBytes(wordsOut, block);
    }

    /// <summary> the compression function </summary>
    /// <param name="input">
    /// a block
    /// </param>
    /// <param name="offset">
    /// where on the block the data will start
    /// </param>
    private void ProcessBlock(byte[] input, int offset)
    {
        // Stage 1
        System.Array.Copy(input, offset, message, 0, 32);
        hash.CopyTo(keyState, 0);
        message.CopyTo(stateB, 0);

        for (int k = 0; k < 32; k++)
        {
            xorBlock[k] = (byte)(keyState[k] ^ stateB[k]);
        }

        Encrypt(Transpose(xorBlock), work, 0, hash, 0);

        // Stage 2
        // Encrypt block 2 ... 4
        for (int k = 1; k < 4; ++k)
        {
            // Shift changes keyState in place, so shiftedKey is keyState itself. The XOR reads and
            // writes the same index, so this is harmless.
            byte[] shiftedKey = Shift(keyState);
            for (int i = 0; i < 32; i++)
            {
                keyState[i] = (byte)(shiftedKey[i] ^ constants[k][i]);
            }
            stateB = Shift(Shift(stateB));
            for (int i = 0; i < 32; i++)
            {
                xorBlock[i] = (byte)(keyState[i] ^ stateB[i]);
            }
            // Step k writes the 8 bytes at k * 8 of work by encrypting the matching 8 bytes of
            // hash. After four steps all 32 bytes are filled.
            Encrypt(Transpose(xorBlock), work, k * 8, hash, k * 8);
        }

        // Stage 3
        for (int k = 0; k < 12; ++k)
        {
            // The order below is fixed: 12 Psi rounds, XOR with the message, 1 round, XOR with the
            // old hash, then 61 rounds.
            Psi(work);
        }

        // Xor with the message block
        for (int i = 0; i < 32; i++)
        {
            work[i] = (byte)(work[i] ^ message[i]);
        }
        // Hash again
        Psi(work);

        // Xor with Hash
        for (int i = 0; i < 32; i++)
        {
            work[i] = (byte)(hash[i] ^ work[i]);
        }

        // Hash 61 more times with new Hash
        for (int k = 0; k < 61; ++k)
        {
            Psi(work);
        }
        System.Array.Copy(work, 0, hash, 0, hash.Length);
    }

    /// <summary>
    /// Empty input processes no data block, only a zero length block and a zero checksum.
    /// </summary>
    private void Finish()
    {
        // The bit count is taken before padding, because WriteByte below also increments
        // byteCount.
        EndianBitConverter.WriteUInt64LittleEndian(byteCount * 8, lengthBlock);
        //
        // pad out to a full block
        //
        while (bufferOffset != 0)
        {
            // Padding goes through WriteByte, so the zero-filled last block also enters the
            // checksum.
            WriteByte((byte)0);
        }

        ProcessBlock(lengthBlock, 0);
        ProcessBlock(checksum, 0);
    }

    /// <summary> Copy out the result</summary>
    public int ReadInto(byte[] output, int offset)
    {
        // Needs 32 bytes from offset. The digest resets afterwards, so a second call without new
        // input returns the digest of empty input.
        Finish();
        hash.CopyTo(output, offset);

        //
        // reset the chaining variables.
        //
        Flush();

        return AppLen;
    }

    /// <summary>Reset the digest back to it's initial state.</summary>
    public void Flush()
    {
        byteCount = 0;
        bufferOffset = 0;

        // reset our current state
        Array.Clear(hash, 0, hash.Length);
        Array.Clear(lengthBlock, 0, lengthBlock.Length);
        Array.Clear(message, 0, message.Length);
        Array.Clear(constants[1], 0, constants[1].Length);
        Array.Clear(constants[3], 0, constants[3].Length);
        Array.Clear(checksum, 0, checksum.Length);
        Array.Clear(buffer, 0, buffer.Length);
        RoundConstant.CopyTo(constants[2], 0);
    }
    #endregion

    /// <summary> Adds the 32 byte block to the checksum </summary>
    /// <param name="input">The 32-byte block </param>
    private void AddToChecksum(byte[] input)
    {
        // Adds as one 256-bit little-endian number and drops the final carry. Example: 0xFF + 0x01
        // in byte 0 gives 0x00 and carries 1 into byte 1.
        int carry = 0;
        for (int j = 0; j != checksum.Length; j++)
        {
            int t = (checksum[j] & 0xFF) + (input[j] & 0xFF) + carry;
            checksum[j] = (byte)t;
            carry = t >> 8;
        }
    }

    /// <summary>
    /// converts bytes to shorts
    /// </summary>
    private static void BytesToShorts(byte[] input, short[] output)
    {
        for (int i = 0; i < input.Length / 2; i++)
        {
            // Byte 2i is the low half and byte 2i+1 the high half: bytes 0x34, 0x12 give 0x1234.
            output[i] = (short)((input[i * 2 + 1] << 8) & 0xFF00
                | input[i * 2] & 0xFF);
        }
    }

    /// <summary>
    /// convert Shorts to bytes
    /// </summary>
    private static void ShortsToBytes(short[] input, byte[] output)
    {
        for (int i = 0; i < output.Length / 2; i++)
        {
            output[i * 2 + 1] = (byte)(input[i] >> 8);
            output[i * 2] = (byte)input[i];
        }
    }

    /// <summary>
    /// Returns the internal block length.
    /// </summary>
    public int GetCapacity()
    {
        return AppLen;
    }

    /// <summary> Produces a copy of this object that has identical internal states.
    /// </summary>
    /// <returns> a copy of this object
    /// </returns>
    public INodeCloner Clone()
    {
        return new HashEngine2(this);
    }

    /// <summary> Restore the state of this object from another one.</summary>
    /// <param name="source">
    /// an object with the same state returned by a call to
    /// Clone() on this object or its copy.
    /// </param>
    public void CopyFrom(INodeCloner source)
    {
        // Throws InvalidCastException for any other implementation. The sBox array is shared with
        // source, not copied.
        var other = (HashEngine2)source;
        sBox = other.sBox;
        // The copy constructor runs no other constructor, so the cipher must be initialised here.
        cipher.Initialize(true, new PayloadWrapper(null, sBox));
        Flush();
        Array.Copy(other.hash, 0, hash, 0, other.hash.Length);
        Array.Copy(other.lengthBlock, 0, lengthBlock, 0, other.lengthBlock.Length);
        Array.Copy(other.message, 0, message, 0, other.message.Length);
        Array.Copy(other.checksum, 0, checksum, 0, other.checksum.Length);
        Array.Copy(other.constants[1], 0, constants[1], 0, other.constants[1].Length);
        Array.Copy(other.constants[2], 0, constants[2], 0, other.constants[2].Length);
        Array.Copy(other.constants[3], 0, constants[3], 0, other.constants[3].Length);
        Array.Copy(other.buffer, 0, buffer, 0, other.buffer.Length);
        bufferOffset = other.bufferOffset;
        byteCount = other.byteCount;
    }
}
