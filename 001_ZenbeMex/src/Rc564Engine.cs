/*
 * Initialize takes the direction, the round count and the key from a BoundedBuffer, and SetKey
 * expands the key into 2×(rounds+1) round keys. Transform then encrypts or decrypts one 16-byte
 * block from input into output, in the direction fixed at Initialize. Initialize has to run before
 * Transform, because mExpandedKey is only built there.
 */
using System;

/// <summary>
/// RC5 block cipher working on 64-bit words (128-bit blocks).
/// </summary>
internal sealed class Rc564Engine : IHashSource
{
    /// <summary>
    /// Seed and step of the round-key table: entry 0 is P64, and each later entry adds Q64,
    /// wrapping on overflow in the default unchecked context.
    /// </summary>
    private static readonly long P64 = -5196783011329398165L;
    private static readonly long Q64 = -7046029254386353131L;

    private int mRounds;
    private long[] mExpandedKey;
    private bool mForEncryption;

    public Rc564Engine()
    {
        // A default only; Initialize replaces it with GetLength of the parameters.
        mRounds = 12;
    }

    public string GetAlgorithmName()
    {
        return StringTable2.Lookup(-2078005343);
    }

    public int GetHashSize()
    {
        return 16;
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        BoundedBuffer rcParameters = parameters as BoundedBuffer;
        if (rcParameters == null)
            throw new ArgumentException(StringTable2.Lookup(-2078005284) + TypeNameFormatter2.GetTypeName(parameters));

        mForEncryption = forEncryption;
        mRounds = rcParameters.GetLength();
        SetKey(rcParameters.GetKey());
    }

    public int Transform(byte[] input, int inOff, byte[] output, int outOff)
    {
        return mForEncryption ? EncryptBlock(input, inOff, output, outOff) : DecryptBlock(input, inOff, output, outOff);
    }

    /// <summary>
    /// Expands the user key into the round key table.
    /// </summary>
    private void SetKey(byte[] key)
    {
        // Key bytes are packed little-endian into 64-bit words. A 10-byte key gives (10+7)/8 = 2
        // words, and byte 9 lands in word 1, shifted left by 8 bits.
        long[] keyWords = new long[(key.Length + 7) / 8];
        for (int i = 0; i != key.Length; i++)
            keyWords[i / 8] += (long)(key[i] & 0xFF) << (8 * (i % 8));

        // 12 rounds give 26 entries: two whitening words plus two words per round.
        mExpandedKey = new long[2 * (mRounds + 1)];
        mExpandedKey[0] = P64;
        for (int i = 1; i < mExpandedKey.Length; i++)
            mExpandedKey[i] = mExpandedKey[i - 1] + Q64;

        // A 16-byte key with 12 rounds mixes for 3 × max(2, 26) = 78 steps, with both indices
        // wrapping by modulo.
        int iterations = 3 * Math.Max(keyWords.Length, mExpandedKey.Length);

        long a = 0;
        long b = 0;
        int tableIndex = 0;
        int wordIndex = 0;
        for (int step = 0; step < iterations; step++)
        {
            a = mExpandedKey[tableIndex] = LongByteSwapper.RotateLeft(mExpandedKey[tableIndex] + a + b, 3);
            b = keyWords[wordIndex] = LongByteSwapper.RotateLeft(keyWords[wordIndex] + a + b, (int)(a + b));
            tableIndex = (tableIndex + 1) % mExpandedKey.Length;
            wordIndex = (wordIndex + 1) % keyWords.Length;
        }
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        // The words are loaded little-endian and whitened with the first two round keys before the
        // rounds begin.
        long a = (long)EndianBitConverter.ReadUInt64LittleEndianAt(input, inOff) + mExpandedKey[0];
        long b = (long)EndianBitConverter.ReadUInt64LittleEndianAt(input, inOff + 8) + mExpandedKey[1];

        for (int round = 1; round <= mRounds; round++)
        {
            a = LongByteSwapper.RotateLeft(a ^ b, (int)b) + mExpandedKey[2 * round];
            b = LongByteSwapper.RotateLeft(b ^ a, (int)a) + mExpandedKey[2 * round + 1];
        }

        EndianBitConverter.WriteUInt64LittleEndianAt((ulong)a, output, outOff);
        EndianBitConverter.WriteUInt64LittleEndianAt((ulong)b, output, outOff + 8);
        return 16;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        long a = (long)EndianBitConverter.ReadUInt64LittleEndianAt(input, inOff);
        long b = (long)EndianBitConverter.ReadUInt64LittleEndianAt(input, inOff + 8);

        for (int round = mRounds; round >= 1; round--)
        {
            // Decryption runs the rounds backward and undoes b before a: it subtracts the round
            // key, rotates right by the other word, then applies XOR, mirroring encryption step by
            // step.
            b = LongByteSwapper.RotateRight(b - mExpandedKey[2 * round + 1], (int)a) ^ a;
            a = LongByteSwapper.RotateRight(a - mExpandedKey[2 * round], (int)b) ^ b;
        }

        // The final subtraction removes the whitening added in EncryptBlock; both paths report 16
        // bytes processed.
        EndianBitConverter.WriteUInt64LittleEndianAt((ulong)(a - mExpandedKey[0]), output, outOff);
        EndianBitConverter.WriteUInt64LittleEndianAt((ulong)(b - mExpandedKey[1]), output, outOff + 8);
        return 16;
    }
}
