/*
 * Encrypts or decrypts single 16-byte blocks with a keyed 16-round transform. The constructor
 * fills four 256-entry lookup tables from the shared permutation table. Initialize stores the key,
 * and SetKey then derives 40 round subkeys and a 1024-entry key-dependent table from it.
 * TransformBlock sends each block to EncryptBlock or DecryptBlock, as chosen in Initialize, and
 * both reach the key table through MixWord and MixWordRotated. Initialize must run before any
 * TransformBlock call.
 */
using System;

/// <summary>
/// An implementation of the Twofish cipher working on 16 byte blocks.
/// </summary>
internal sealed class KeyedBlockCipher : IStreamTransform
{
    /// <summary>
    /// Two rows of 256 byte values, read as [row, byte]; every read masks the result with 0xff so
    /// it can index a 256-entry table.
    /// </summary>
    private static readonly byte[,] permutations;

    /// <summary>
    /// Set once per Initialize call; Reset rebuilds key material but keeps this direction.
    /// </summary>
    private bool encrypting;

    /// <summary>
    /// Forty subkeys: 0–3 whiten the input on encryption, 4–7 whiten the output, and 8–39 supply
    /// two per round for 16 rounds.
    /// </summary>
    private int[] subKeys;

    /// <summary>
    /// Four interleaved 256-entry tables: lane 0 at even indices from 0, lane 1 at odd indices from
    /// 1, lane 2 at even indices from 0x200, lane 3 at odd indices from 0x201.
    /// </summary>
    private int[] sBoxKeys;

    /// <summary>
    /// Number of 8-byte key groups, from 1 to 4 once SetKey accepts it; its low two bits choose how
    /// many key stages are applied.
    /// </summary>
    private int keyWordCount;

    /// <summary>
    /// Kept so Reset can rebuild the tables; while null, TransformBlock refuses to run.
    /// </summary>
    private byte[] workingKey;

    /// <summary>
    /// Each entry packs four byte lanes of plain, X-multiplied and Y-multiplied values of one
    /// permuted byte; filled by the constructor and read by KeyFunction and SetKey.
    /// </summary>
    private int[] mds0 = new int[256];
    private int[] mds1 = new int[256];
    private int[] mds2 = new int[256];
    private int[] mds3 = new int[256];

    public KeyedBlockCipher()
    {
        int[] plain = new int[2];
        int[] timesX = new int[2];
        int[] timesY = new int[2];
        int j;

        for (int i = 0; i < 256; i++)
        {
            // Tables mds1 and mds3 take their input from permutation row 0, and mds0 and mds2 from
            // row 1.
            j = permutations[0, i] & 0xff;
            plain[0] = j;
            timesX[0] = MultiplyX(j) & 0xff;
            timesY[0] = MultiplyY(j) & 0xff;

            j = permutations[1, i] & 0xff;
            plain[1] = j;
            timesX[1] = MultiplyX(j) & 0xff;
            timesY[1] = MultiplyY(j) & 0xff;

            // The lane order differs per table, so XOR-ing one entry from each table spreads every
            // input byte across all four output bytes.
            mds0[i] = plain[1] | (timesX[1] << 8) | (timesY[1] << 16) | (timesY[1] << 24);
            mds1[i] = timesY[0] | (timesY[0] << 8) | (timesX[0] << 16) | (plain[0] << 24);
            mds2[i] = timesX[1] | (timesY[1] << 8) | (plain[1] << 16) | (timesY[1] << 24);
            mds3[i] = timesX[0] | (plain[0] << 8) | (timesY[0] << 16) | (timesX[0] << 24);
        }
    }

    /**
 * initialise the cipher.
 *
 * @param forEncryption whether or not we are for encryption.
 * @param params the parameters required to set up the cipher.
 * @exception ArgumentException if the params argument is
 * inappropriate.
 */
    public void Initialize(
        bool forEncryption,
        CipherParameters parameters)
    {
        // Any parameter type other than KeyBytes is rejected before any state changes.
        if (!(parameters is KeyBytes))
        {
            throw new ArgumentException(StringPool.Lookup(-188397913) + StreamUtil.GetTypeName(parameters));
        }

        encrypting = forEncryption;
        workingKey = ((KeyBytes)parameters).GetKey();
        // Trailing bytes beyond a multiple of 8 are dropped: a 16-byte key gives 2, 32 bytes give
        // 4, and 20 bytes give 2 with the last 4 ignored.
        keyWordCount = workingKey.Length / 8;
        SetKey(workingKey);
    }

    public string GetText()
    {
        return StringPool.Lookup(-188292022);
    }

    public bool IsDone()
    {
        return false;
    }

    /**
 * process one block.
 *
 * @param inBuf the block to be processed.
 * @param inOff offset into the in array the block is at.
 * @param outBuf the array the block is to be placed in.
 * @param outOff offset into the out array the block will be placed at.
 * @return the number of bytes processed and produced.
 * @exception InvalidOperationException if the cipher isn't initialised.
 */
    public int TransformBlock(
        byte[] inBytes,
        int inOffset,
        byte[] outBytes,
        int outOff)
    {
        // A null key means Initialize has not yet succeeded.
        if (workingKey == null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188397935));
        }

        // Both buffers must hold a full 16 bytes from their offsets before any byte is written.
        ArgumentGuard.CheckInputLength(inBytes, inOffset, 16, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(outBytes, outOff, 16, StringPool.Lookup(-188389629));

        if (encrypting)
        {
            EncryptBlock(inBytes, inOffset, outBytes, outOff);
        }
        else
        {
            DecryptBlock(inBytes, inOffset, outBytes, outOff);
        }

        // Each call consumes and produces exactly one 16-byte block.
        return 16;
    }

    /**
 * reset the cipher to the state it had right after initialisation.
 */
    public void Reset()
    {
        // Before Initialize this does nothing; afterwards it recomputes the same subkeys and table
        // from the stored key.
        if (workingKey != null)
        {
            SetKey(workingKey);
        }
    }

    public int GetPosition()
    {
        return 16;
    }

    private void SetKey(
        byte[] key)
    {
        // Unused slots stay zero; KeyFunction reads all four words, but the zeros are only
        // combined when the key has that many groups.
        int[] evenWords = new int[4];
        int[] oddWords = new int[4];
        int[] sBoxWords = new int[4];
        subKeys = new int[40];

        // Keys shorter than 8 bytes give 0 here; keys of 40 bytes or more give over 4.
        if (keyWordCount < 1)
        {
            throw new ArgumentException(StringPool.Lookup(-188393097));
        }

        if (keyWordCount > 4)
        {
            throw new ArgumentException(StringPool.Lookup(-188393130));
        }

        for (int i = 0; i < keyWordCount; i++)
        {
            int pos = i * 8;
            evenWords[i] = ReadWord(key, pos);
            oddWords[i] = ReadWord(key, pos + 4);
            // Stored in reverse order, so for two groups the first group's code lands in slot 1
            // and the second's in slot 0.
            sBoxWords[keyWordCount - 1 - i] = RsEncode(evenWords[i], oddWords[i]);
        }

        for (int i = 0; i < 20; i++)
        {
            // The multiplier gives four equal bytes of 2i, so i = 3 yields 0x06060606; i peaks at
            // 19 (bytes 38), so no byte carries into the next.
            int q = i * 0x02020202;
            int a = KeyFunction(q, evenWords);
            int b = KeyFunction(q + 0x01010101, oddWords);
            // The odd half is rotated left 8 bits, then added once for the even subkey and twice,
            // with a 9-bit left rotation, for the odd subkey.
            b = (b << 8) | (int)((uint)b >> 24);
            a += b;
            subKeys[i * 2] = a;
            a += b;
            subKeys[(i * 2) + 1] = (a << 9) | (int)((uint)a >> 23);
        }

        int k0 = sBoxWords[0];
        int k1 = sBoxWords[1];
        int k2 = sBoxWords[2];
        int k3 = sBoxWords[3];
        sBoxKeys = new int[1024];

        for (int i = 0; i < 256; i++)
        {
            int b0 = i;
            int b1 = i;
            int b2 = i;
            int b3 = i;
            // Four groups give 0, three give 3, two give 2 and one gives 1, which decides how many
            // extra permute-and-XOR stages run below.
            int count = keyWordCount & 3;

            // A single group needs only one permutation and one key XOR per lane before the table
            // lookup.
            if (count == 1)
            {
                sBoxKeys[i * 2] = mds0[(permutations[0, b0] & 0xff) ^ Byte0(k0)];
                sBoxKeys[(i * 2) + 1] = mds1[(permutations[0, b1] & 0xff) ^ Byte1(k0)];
                sBoxKeys[(i * 2) + 0x200] = mds2[(permutations[1, b2] & 0xff) ^ Byte2(k0)];
                sBoxKeys[(i * 2) + 0x201] = mds3[(permutations[1, b3] & 0xff) ^ Byte3(k0)];
                continue;
            }

            // Four groups add a k3 stage, then fall into the k2 stage.
            if (count == 0)
            {
                b0 = (permutations[1, b0] & 0xff) ^ Byte0(k3);
                b1 = (permutations[0, b1] & 0xff) ^ Byte1(k3);
                b2 = (permutations[0, b2] & 0xff) ^ Byte2(k3);
                b3 = (permutations[1, b3] & 0xff) ^ Byte3(k3);
            }

            if (count == 0 || count == 3)
            {
                b0 = (permutations[1, b0] & 0xff) ^ Byte0(k2);
                b1 = (permutations[1, b1] & 0xff) ^ Byte1(k2);
                b2 = (permutations[0, b2] & 0xff) ^ Byte2(k2);
                b3 = (permutations[0, b3] & 0xff) ^ Byte3(k2);
            }

            // Every key size ends with the same two stages using k1 then k0, so each stored entry
            // is a full 32-bit lookup result.
            sBoxKeys[i * 2] = mds0[(permutations[0, (permutations[0, b0] & 0xff) ^ Byte0(k1)] & 0xff) ^ Byte0(k0)];
            sBoxKeys[(i * 2) + 1] = mds1[(permutations[0, (permutations[1, b1] & 0xff) ^ Byte1(k1)] & 0xff) ^ Byte1(k0)];
            sBoxKeys[(i * 2) + 0x200] = mds2[(permutations[1, (permutations[0, b2] & 0xff) ^ Byte2(k1)] & 0xff) ^ Byte2(k0)];
            sBoxKeys[(i * 2) + 0x201] = mds3[(permutations[1, (permutations[1, b3] & 0xff) ^ Byte3(k1)] & 0xff) ^ Byte3(k0)];
        }
    }

    private void EncryptBlock(
        byte[] inBytes,
        int inPOffset,
        byte[] outBytes,
        int outPOffset)
    {
        // Input words are whitened with subkeys 0–3 before the rounds.
        int x0 = ReadWord(inBytes, inPOffset) ^ subKeys[0];
        int x1 = ReadWord(inBytes, inPOffset + 4) ^ subKeys[1];
        int x2 = ReadWord(inBytes, inPOffset + 8) ^ subKeys[2];
        int x3 = ReadWord(inBytes, inPOffset + 12) ^ subKeys[3];

        int k = 8;
        // Eight iterations of two half-rounds make 16 rounds; k advances from 8 to 40, consuming
        // subkeys 8–39.
        for (int j = 0; j < 16; j += 2)
        {
            int t0 = MixWord(x0);
            int t1 = MixWordRotated(x1);
            x2 ^= t0 + t1 + subKeys[k++];
            // Unsigned casts make these logical rotations; x2 rotates right by one after its XOR,
            // and x3 rotates left by one before its XOR.
            x2 = (int)((uint)x2 >> 1) | (x2 << 31);
            x3 = ((x3 << 1) | (int)((uint)x3 >> 31)) ^ (t0 + (2 * t1) + subKeys[k++]);

            t0 = MixWord(x2);
            t1 = MixWordRotated(x3);
            x0 ^= t0 + t1 + subKeys[k++];
            x0 = (int)((uint)x0 >> 1) | (x0 << 31);
            x1 = ((x1 << 1) | (int)((uint)x1 >> 31)) ^ (t0 + (2 * t1) + subKeys[k++]);
        }

        // The halves are written swapped and whitened with subkeys 4–7, which DecryptBlock reads
        // back in this order.
        WriteWord(x2 ^ subKeys[4], outBytes, outPOffset);
        WriteWord(x3 ^ subKeys[5], outBytes, outPOffset + 4);
        WriteWord(x0 ^ subKeys[6], outBytes, outPOffset + 8);
        WriteWord(x1 ^ subKeys[7], outBytes, outPOffset + 12);
    }

    private void DecryptBlock(
        byte[] inBytes,
        int inPOffset,
        byte[] outBytes,
        int outPOffset)
    {
        // Undoes the output whitening and swap of EncryptBlock.
        int x2 = ReadWord(inBytes, inPOffset) ^ subKeys[4];
        int x3 = ReadWord(inBytes, inPOffset + 4) ^ subKeys[5];
        int x0 = ReadWord(inBytes, inPOffset + 8) ^ subKeys[6];
        int x1 = ReadWord(inBytes, inPOffset + 12) ^ subKeys[7];

        // Subkeys are used in reverse, from 39 down to 8, with each rotation inverted relative to
        // encryption.
        int k = 39;
        for (int j = 0; j < 16; j += 2)
        {
            int t0 = MixWord(x2);
            int t1 = MixWordRotated(x3);
            x1 ^= t0 + (2 * t1) + subKeys[k--];
            x0 = ((x0 << 1) | (int)((uint)x0 >> 31)) ^ (t0 + t1 + subKeys[k--]);
            x1 = (int)((uint)x1 >> 1) | (x1 << 31);

            t0 = MixWord(x0);
            t1 = MixWordRotated(x1);
            x3 ^= t0 + (2 * t1) + subKeys[k--];
            x2 = ((x2 << 1) | (int)((uint)x2 >> 31)) ^ (t0 + t1 + subKeys[k--]);
            x3 = (int)((uint)x3 >> 1) | (x3 << 31);
        }

        WriteWord(x0 ^ subKeys[0], outBytes, outPOffset);
        WriteWord(x1 ^ subKeys[1], outBytes, outPOffset + 4);
        WriteWord(x2 ^ subKeys[2], outBytes, outPOffset + 8);
        WriteWord(x3 ^ subKeys[3], outBytes, outPOffset + 12);
    }

    /// <summary>
    /// Runs a byte-wise key schedule function: each input byte passes through alternating
    /// permutations and key-byte XORs, then the four table lookups are XOR-ed.
    /// </summary>
    private int KeyFunction(
        int x,
        int[] keyWords)
    {
        int b0 = Byte0(x);
        int b1 = Byte1(x);
        int b2 = Byte2(x);
        int b3 = Byte3(x);
        int k0 = keyWords[0];
        int k1 = keyWords[1];
        int k2 = keyWords[2];
        int k3 = keyWords[3];
        int count = keyWordCount & 3;

        if (count == 1)
        {
            return mds0[(permutations[0, b0] & 0xff) ^ Byte0(k0)]
                ^ mds1[(permutations[0, b1] & 0xff) ^ Byte1(k0)]
                ^ mds2[(permutations[1, b2] & 0xff) ^ Byte2(k0)]
                ^ mds3[(permutations[1, b3] & 0xff) ^ Byte3(k0)];
        }

        if (count == 0)
        {
            b0 = (permutations[1, b0] & 0xff) ^ Byte0(k3);
            b1 = (permutations[0, b1] & 0xff) ^ Byte1(k3);
            b2 = (permutations[0, b2] & 0xff) ^ Byte2(k3);
            b3 = (permutations[1, b3] & 0xff) ^ Byte3(k3);
        }

        if (count == 0 || count == 3)
        {
            b0 = (permutations[1, b0] & 0xff) ^ Byte0(k2);
            b1 = (permutations[1, b1] & 0xff) ^ Byte1(k2);
            b2 = (permutations[0, b2] & 0xff) ^ Byte2(k2);
            b3 = (permutations[0, b3] & 0xff) ^ Byte3(k2);
        }

        return mds0[(permutations[0, (permutations[0, b0] & 0xff) ^ Byte0(k1)] & 0xff) ^ Byte0(k0)]
            ^ mds1[(permutations[0, (permutations[1, b1] & 0xff) ^ Byte1(k1)] & 0xff) ^ Byte1(k0)]
            ^ mds2[(permutations[1, (permutations[0, b2] & 0xff) ^ Byte2(k1)] & 0xff) ^ Byte2(k0)]
            ^ mds3[(permutations[1, (permutations[1, b3] & 0xff) ^ Byte3(k1)] & 0xff) ^ Byte3(k0)];
    }

    /// <summary>
    /// Feeds the odd word, then the even word, through four remainder steps each, giving one word
    /// that becomes an sBox key group.
    /// </summary>
    private int RsEncode(
        int evenWord,
        int oddWord)
    {
        int r = oddWord;
        for (int i = 0; i < 4; i++)
        {
            r = RsRemainder(r);
        }

        r ^= evenWord;
        for (int i = 0; i < 4; i++)
        {
            r = RsRemainder(r);
        }

        return r;
    }

    private int RsRemainder(
        int x)
    {
        // Takes the top byte, which the left shift below pushes out, and folds it back into three
        // byte positions plus the low byte.
        int b = (int)((uint)x >> 24) & 0xff;
        int g2 = ((b << 1) ^ (((b & 0x80) != 0) ? 0x14d : 0)) & 0xff;
        int g3 = ((int)((uint)b >> 1) ^ (((b & 1) != 0) ? 0xa6 : 0)) ^ g2;
        return (x << 8) ^ (g3 << 24) ^ (g2 << 16) ^ (g3 << 8) ^ b;
    }

    private int LfsrShift1(
        int x)
    {
        // Inputs are at most 255, so the arithmetic shift acts as a logical shift.
        return (x >> 1) ^ (((x & 1) != 0) ? 180 : 0);
    }

    private int LfsrShift2(
        int x)
    {
        return (x >> 2) ^ (((x & 2) != 0) ? 180 : 0) ^ (((x & 1) != 0) ? 90 : 0);
    }

    private int MultiplyX(
        int x)
    {
        // The constructor masks this result to one byte.
        return x ^ LfsrShift2(x);
    }

    private int MultiplyY(
        int x)
    {
        return x ^ LfsrShift1(x) ^ LfsrShift2(x);
    }

    private int Byte0(
        int x)
    {
        return x & 0xff;
    }

    private int Byte1(
        int x)
    {
        // An unsigned shift stops sign extension from leaking into the masked byte.
        return (int)((uint)x >> 8) & 0xff;
    }

    private int Byte2(
        int x)
    {
        return (int)((uint)x >> 16) & 0xff;
    }

    private int Byte3(
        int x)
    {
        return (int)((uint)x >> 24) & 0xff;
    }

    /// <summary>
    /// Looks up one byte of x in each of the four key-dependent lanes and XORs the results.
    /// </summary>
    private int MixWord(
        int x)
    {
        return sBoxKeys[2 * (x & 0xff)]
            ^ sBoxKeys[1 + (2 * ((int)((uint)x >> 8) & 0xff))]
            ^ sBoxKeys[0x200 + (2 * ((int)((uint)x >> 16) & 0xff))]
            ^ sBoxKeys[0x201 + (2 * ((int)((uint)x >> 24) & 0xff))];
    }

    /// <summary>
    /// Equals MixWord applied to x rotated left by 8 bits: byte 3 feeds lane 0, and bytes 0–2 feed
    /// lanes 1–3.
    /// </summary>
    private int MixWordRotated(
        int x)
    {
        return sBoxKeys[2 * ((int)((uint)x >> 24) & 0xff)]
            ^ sBoxKeys[1 + (2 * (x & 0xff))]
            ^ sBoxKeys[0x200 + (2 * ((int)((uint)x >> 8) & 0xff))]
            ^ sBoxKeys[0x201 + (2 * ((int)((uint)x >> 16) & 0xff))];
    }

    /// <summary>
    /// Little-endian: bytes 01 02 03 04 give 0x04030201.
    /// </summary>
    private int ReadWord(
        byte[] bytes,
        int offset)
    {
        return (bytes[offset] & 0xff)
            | ((bytes[offset + 1] & 0xff) << 8)
            | ((bytes[offset + 2] & 0xff) << 16)
            | ((bytes[offset + 3] & 0xff) << 24);
    }

    /// <summary>
    /// Inverse of ReadWord; each cast keeps only the low 8 bits of the shifted value.
    /// </summary>
    private void WriteWord(
        int value,
        byte[] bytes,
        int offset)
    {
        bytes[offset] = (byte)value;
        bytes[offset + 1] = (byte)(value >> 8);
        bytes[offset + 2] = (byte)(value >> 16);
        bytes[offset + 3] = (byte)(value >> 24);
    }
}
