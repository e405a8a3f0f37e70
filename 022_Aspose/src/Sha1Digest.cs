/// <summary>
/// Computes SHA-1 message digests.
/// </summary>
internal sealed class Sha1Digest
{
    // holds the bytes of the word currently being assembled.
    private byte[] wordBuffer = new byte[4];
    //
    // Length of data currently in the buffer.
    //
    private int wordBufferOffset;
    //
    // Number of bytes in the message.
    //
    private long byteCount;
    //
    // digest state
    //
    private uint h1;
    private uint h2;
    private uint h3;
    private uint h4;
    private uint h5;

    // stores the words of the message schedule.
    private uint[] words = new uint[80];
    //
    // Offset into the block schedule currently being used.
    //
    private int wordOffset = 0;

    /// <summary>
    /// Standard constructor.
    ///  </summary>
    public Sha1Digest()
    {
        Reset();
    }

    /// <summary>
    /// Copy constructor.  This will copy the state of the provided message
    /// digest.  </summary>
    public Sha1Digest(Sha1Digest other)
    {
        CopyState(other);
    }

    public void UpdateByte(byte input)
    {
        wordBuffer[wordBufferOffset++] = input;

        if (wordBufferOffset == wordBuffer.Length)
        {
            AddWord(wordBuffer, 0);
            wordBufferOffset = 0;
        }

        byteCount++;
    }

    public void UpdateBytes(byte[] input, int offset, int length)
    {
        length = System.Math.Max(0, length);

        //
        // fill the current word with enough bytes to take us to the next 32-bit word value
        //
        int i = 0;
        if (wordBufferOffset != 0)
        {
            while (i < length)
            {
                wordBuffer[wordBufferOffset] = input[offset + i++];

                if (++wordBufferOffset == 4)
                {
                    AddWord(wordBuffer, 0);
                    wordBufferOffset = 0;

                    break;
                }
            }
        }

        //
        // process whole Word blocks.
        //
        int limit = (((length - i) & ~3) + i);

        for (; i < limit; i += 4)
        {
            AddWord(input, offset + i);
        }

        //
        // load in the remainder.
        //
        while (i < length)
        {
            wordBuffer[wordBufferOffset++] = input[offset + i++];
        }

        //
        // add total bytes processed to the counter.
        //
        byteCount += length;
    }

    public void Finish()
    {
        //
        // save the message bit length
        //
        long bitLength = byteCount << 3;

        //
        // add the pad bytes.
        //
        UpdateByte((byte)128);

        while (wordBufferOffset != 0)
        {
            UpdateByte((byte)0);
        }

        AppendLength(bitLength);

        ProcessBlock();
    }

    public int GetBlockSize()
    {
        return 64;
    }

    private void CopyState(Sha1Digest other)
    {
        wordBuffer = new byte[other.wordBuffer.Length];
        System.Buffer.BlockCopy(other.wordBuffer, 0, wordBuffer, 0, other.wordBuffer.Length);

        wordBufferOffset = other.wordBufferOffset;
        byteCount = other.byteCount;

        // copy the state
        h1 = other.h1;
        h2 = other.h2;
        h3 = other.h3;
        h4 = other.h4;
        h5 = other.h5;

        System.Array.Copy(other.words, 0, words, 0, other.words.Length);

        wordOffset = other.wordOffset;
    }

    public int GetDigestSize()
    {
        return 20;
    }

    public void AddWord(byte[] input, int offset)
    {
        words[wordOffset++] = ReadUInt32(input, offset);

        // wrap the block whenever we've filled up the block.
        if (wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    public void AppendLength(long bitLength)
    {
        if (wordOffset > 14)
        {
            ProcessBlock();
        }

        words[14] = (uint)((ulong)bitLength >> 32);
        words[15] = (uint)(bitLength);
    }

    public int ComputeHash(byte[] output, int offset)
    {
        Finish();

        WriteUInt32(h1, output, offset);
        WriteUInt32(h2, output, offset + 4);
        WriteUInt32(h3, output, offset + 8);
        WriteUInt32(h4, output, offset + 12);
        WriteUInt32(h5, output, offset + 16);

        Reset();

        return 20;
    }

    public void Reset()
    {
        byteCount = 0;
        wordBufferOffset = 0;
        System.Array.Clear(wordBuffer, 0, wordBuffer.Length);

        // reset the state
        h1 = 0x67452301;
        h2 = 0xefcdab89;
        h3 = 0x98badcfe;
        h4 = 0x10325476;
        h5 = 0xc3d2e1f0;

        wordOffset = 0;
        System.Array.Clear(words, 0, words.Length);
    }

    private static uint Choose(uint x, uint y, uint z)
    {
        return ((x & y) | ((~x) & z));
    }

    private static uint Parity(uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    private static uint Majority(uint x, uint y, uint z)
    {
        return ((x & y) | (x & z) | (y & z));
    }

    private void ProcessBlock()
    {
        // expand the 16 32-bit Words into 80 32-bit Words

        for (int i = 16; i < 80; i++)
        {
            uint t = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
            words[i] = t << 1 | t >> 31;
        }

        // set up state variables
        uint A = h1;
        uint B = h2;
        uint C = h3;
        uint D = h4;
        uint E = h5;

        int index = 0;
        for (int j = 0; j < 4; j++)
        {
            // rounds 0 to 19
            E += ((A << 5) | (A >> 27)) + Choose(B, C, D) + words[index++] + 0x5a827999;
            B = B << 30 | B >> 2;
            D += ((E << 5) | (E >> 27)) + Choose(A, B, C) + words[index++] + 0x5a827999;
            A = A << 30 | A >> 2;
            C += ((D << 5) | (D >> 27)) + Choose(E, A, B) + words[index++] + 0x5a827999;
            E = E << 30 | E >> 2;
            B += ((C << 5) | (C >> 27)) + Choose(D, E, A) + words[index++] + 0x5a827999;
            D = D << 30 | D >> 2;
            A += ((B << 5) | (B >> 27)) + Choose(C, D, E) + words[index++] + 0x5a827999;
            C = C << 30 | C >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            // rounds 20 to 39
            E += ((A << 5) | (A >> 27)) + Parity(B, C, D) + words[index++] + 0x6ed9eba1;
            B = B << 30 | B >> 2;
            D += ((E << 5) | (E >> 27)) + Parity(A, B, C) + words[index++] + 0x6ed9eba1;
            A = A << 30 | A >> 2;
            C += ((D << 5) | (D >> 27)) + Parity(E, A, B) + words[index++] + 0x6ed9eba1;
            E = E << 30 | E >> 2;
            B += ((C << 5) | (C >> 27)) + Parity(D, E, A) + words[index++] + 0x6ed9eba1;
            D = D << 30 | D >> 2;
            A += ((B << 5) | (B >> 27)) + Parity(C, D, E) + words[index++] + 0x6ed9eba1;
            C = C << 30 | C >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            // rounds 40 to 59
            E += ((A << 5) | (A >> 27)) + Majority(B, C, D) + words[index++] + 0x8f1bbcdc;
            B = B << 30 | B >> 2;
            D += ((E << 5) | (E >> 27)) + Majority(A, B, C) + words[index++] + 0x8f1bbcdc;
            A = A << 30 | A >> 2;
            C += ((D << 5) | (D >> 27)) + Majority(E, A, B) + words[index++] + 0x8f1bbcdc;
            E = E << 30 | E >> 2;
            B += ((C << 5) | (C >> 27)) + Majority(D, E, A) + words[index++] + 0x8f1bbcdc;
            D = D << 30 | D >> 2;
            A += ((B << 5) | (B >> 27)) + Majority(C, D, E) + words[index++] + 0x8f1bbcdc;
            C = C << 30 | C >> 2;
        }

        for (int j = 0; j < 4; j++)
        {
            // rounds 60 to 79
            E += ((A << 5) | (A >> 27)) + Parity(B, C, D) + words[index++] + 0xca62c1d6;
            B = B << 30 | B >> 2;
            D += ((E << 5) | (E >> 27)) + Parity(A, B, C) + words[index++] + 0xca62c1d6;
            A = A << 30 | A >> 2;
            C += ((D << 5) | (D >> 27)) + Parity(E, A, B) + words[index++] + 0xca62c1d6;
            E = E << 30 | E >> 2;
            B += ((C << 5) | (C >> 27)) + Parity(D, E, A) + words[index++] + 0xca62c1d6;
            D = D << 30 | D >> 2;
            A += ((B << 5) | (B >> 27)) + Parity(C, D, E) + words[index++] + 0xca62c1d6;
            C = C << 30 | C >> 2;
        }

        h1 += A;
        h2 += B;
        h3 += C;
        h4 += D;
        h5 += E;

        // reset start of the buffer.
        wordOffset = 0;
        System.Array.Clear(words, 0, 16);
    }

    /// <summary>
    /// write a 32 bit Word into a byte array in big-endian order  </summary>
    private static void WriteUInt32(uint value, byte[] output, int offset)
    {
        output[offset] = (byte)(value >> 24);
        output[offset + 1] = (byte)(value >> 16);
        output[offset + 2] = (byte)(value >> 8);
        output[offset + 3] = (byte)(value);
    }

    /// <summary>
    /// pack a 32 bit Word from a byte array starting at a specified offset
    /// into the equivalent 32 bit representation.
    /// </summary>
    private static uint ReadUInt32(byte[] input, int offset)
    {
        return (uint)input[offset] << 24 | (uint)input[offset + 1] << 16 | (uint)input[offset + 2] << 8 | (uint)input[offset + 3];
    }

    public Sha1Digest Clone()
    {
        return new Sha1Digest(this);
    }

    public void CopyFrom(Sha1Digest other)
    {
        CopyState(other);
    }
}
