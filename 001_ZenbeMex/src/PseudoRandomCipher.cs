/*
 * Produces a keystream from two 512-word tables, p and q, and XORs it into data, so the same calls
 * both encrypt and decrypt. SetOptions takes a 16-byte key and a 16-byte IV. Init expands them
 * into the tables and runs 1024 warm-up steps. After that, each Step updates one table entry and
 * yields a 32-bit word. GetNextByte splits each word into four bytes, which DecodeBlock and
 * DecodeByte consume in order. The counter and the byte position are shared state, so each output
 * byte depends on every call made since the last Init.
 */
using System;

/// <summary>
/// HC-128 stream cipher.
/// </summary>
internal sealed class PseudoRandomCipher : IDecoder
{
    /// <summary>
    /// Step position from 0 to 1023: values below 512 update p, the rest update q, and it wraps
    /// back to 0 after 1023.
    /// </summary>
    private uint counter;
    private byte[] key;
    private byte[] iv;
    private bool isInitialised;
    /// <summary>
    /// Index of the next byte to take from resultBuf, from 0 to 3; zero means a new keystream word
    /// must be generated first.
    /// </summary>
    private int usedBytes;
    private readonly uint[] p = new uint[512];
    private readonly uint[] q = new uint[512];
    private readonly byte[] resultBuf = new byte[4];

    #region Constructors

    public PseudoRandomCipher()
    {
    }

    #endregion

    #region Methods

    private static uint Sigma0(uint x)
    {
        return BitOperations.RotateRight(x, 7) ^ BitOperations.RotateRight(x, 18) ^ (x >> 3);
    }

    private static uint Sigma1(uint x)
    {
        return BitOperations.RotateRight(x, 17) ^ BitOperations.RotateRight(x, 19) ^ (x >> 10);
    }

    private uint G1(uint i, uint k, uint m)
    {
        return (BitOperations.RotateRight(i, 10) ^ BitOperations.RotateRight(m, 23)) + BitOperations.RotateRight(k, 8);
    }

    private uint G2(uint i, uint k, uint m)
    {
        return (BitOperations.RotateLeft(i, 10) ^ BitOperations.RotateLeft(m, 23)) + BitOperations.RotateLeft(k, 8);
    }

    private uint H1(uint i)
    {
        return q[i & 0xff] + q[((i >> 16) & 0xff) + 256];
    }

    private uint H2(uint i)
    {
        return p[i & 0xff] + p[((i >> 16) & 0xff) + 256];
    }

    private static uint Mod1024(uint d)
    {
        return d & 1023;
    }

    private static uint Mod512(uint d)
    {
        return d & 511;
    }

    /// <summary>
    /// Table index i minus k, wrapped into 0..511; for i = 0 this gives 509 for k = 3, 502 for k =
    /// 10 and 1 for k = 511.
    /// </summary>
    private static uint Dim(uint i, uint k)
    {
        return Mod512(i - k);
    }

    /// <summary>
    /// Updates the entry at the counter's index with G1 or G2 of three earlier entries, then XORs
    /// it with H1 or H2 of the entry 12 back, which read the other table. For example, counter 0
    /// adds G1(p[509], p[502], p[1]) to p[0].
    /// </summary>
    private uint Step()
    {
        uint index = Mod512(counter);

        uint s;
        if (counter < 512)
        {
            p[index] += G1(p[Dim(index, 3)], p[Dim(index, 10)], p[Dim(index, 511)]);
            s = H1(p[Dim(index, 12)]) ^ p[index];
        }
        else
        {
            q[index] += G2(q[Dim(index, 3)], q[Dim(index, 10)], q[Dim(index, 511)]);
            s = H2(q[Dim(index, 12)]) ^ q[index];
        }

        counter = Mod1024(counter + 1);
        return s;
    }

    /// <summary>
    /// Called once for each Initialization.
    /// </summary>
    private void Init()
    {
        if (key.Length != 16)
        {
            throw new ArgumentException(StringTable2.Lookup(-2078007197));
        }

        if (iv.Length != 16)
        {
            throw new ArgumentException(StringTable2.Lookup(-2078007161));
        }

        usedBytes = 0;
        counter = 0;

        // build the key array
        uint[] w = new uint[1280];

        // The four little-endian key words fill w[0..3] and are repeated in w[4..7]; the IV words
        // do the same in w[8..11] and w[12..15].
        EndianBitConverter.ReadUInt32RangeLittleEndian(key, 0, w, 0, 4);
        Array.Copy(w, 0, w, 4, 4);

        EndianBitConverter.ReadUInt32RangeLittleEndian(iv, 0, w, 8, 4);
        Array.Copy(w, 8, w, 12, 4);

        // Each remaining word mixes four earlier words with its own index; for example, w[16]
        // comes from w[14], w[9], w[1], w[0] and 16.
        for (uint i = 16; i < 1280; ++i)
        {
            w[i] = Sigma1(w[i - 2]) + w[i - 7] + Sigma0(w[i - 15]) + w[i - 16] + i;
        }

        // copy part of the key array into P
        Array.Copy(w, 256, p, 0, 512);

        // copy part of the key array into Q
        Array.Copy(w, 768, q, 0, 512);

        // The warm-up replaces every p entry and then every q entry with step output; the counter
        // runs 0..511 during the first loop and 512..1023 during the second, matching the table
        // each loop fills.
        for (int i = 0; i < 512; ++i)
        {
            p[i] = Step();
        }
        for (int i = 0; i < 512; ++i)
        {
            q[i] = Step();
        }

        // Keystream generation after setup starts again at position 0 of p.
        counter = 0;
    }

    #endregion

    #region Implementation of IDecoder

    /// <summary>
    /// Gets the algorithm name.
    /// </summary>
    public string GetName()
    {
        return StringTable2.Lookup(-2078007132);
    }

    /// <summary>
    /// Initializes the cipher.
    /// </summary>
    public void SetOptions(bool forEncryption, ICipherParameters parameters)
    {
        // The parameters must be a ByteWrapper2 that carries the IV and wraps a KeyParameter. Init
        // enforces the 16-byte lengths, and isInitialised is set only when Init does not throw.
        ByteWrapper2 ivParameter = parameters as ByteWrapper2;
        if (ivParameter == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2078007081));
        }

        KeyParameter keyParameter = ivParameter.GetInner() as KeyParameter;
        if (keyParameter == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2078007065) + TypeNameFormatter2.GetTypeName(parameters), StringTable2.Lookup(-2078006473));
        }

        key = keyParameter.GetKey();
        iv = ivParameter.ToArray();
        Init();
        isInitialised = true;
    }

    private byte GetNextByte()
    {
        if (usedBytes == 0)
        {
            EndianBitConverter.WriteUInt32LittleEndian(Step(), resultBuf);
        }

        byte retValue = resultBuf[usedBytes];
        // Wraps from 3 back to 0, so every fourth byte triggers a new Step; the bytes come from
        // each word in little-endian order.
        usedBytes = (usedBytes + 1) & 3;
        return retValue;
    }

    /// <summary>
    /// Encrypt/Decrypt a block.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="srcOff">The source offset.</param>
    /// <param name="srcLen">The source length.</param>
    /// <param name="dest">The destination.</param>
    /// <param name="destOff">The dest offset.</param>
    public void DecodeBlock(byte[] src, int srcOff, int srcLen, byte[] dest, int destOff)
    {
        if (!isInitialised)
        {
            throw new InvalidOperationException(GetName() + StringTable2.Lookup(-2078004800));
        }

        ArgumentChecks.CheckInputLength(src, srcOff, srcLen, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckOutputLength(dest, destOff, srcLen, StringTable2.Lookup(-2076847580));

        // Each byte is XORed with the next keystream byte, continuing from where the previous call
        // stopped.
        for (int i = 0; i < srcLen; ++i)
        {
            dest[destOff + i] = (byte)(src[srcOff + i] ^ GetNextByte());
        }
    }

    /// <summary>
    /// Reset the cipher to the same state as it was after the last init (if there was one)
    /// </summary>
    public void Reset()
    {
        // Rebuilds the tables from the stored key and IV, so SetOptions must have run first; the
        // keystream restarts from its position just after setup.
        Init();
    }

    /// <summary>
    /// Encrypt/Decrypt a byte.
    /// </summary>
    public byte DecodeByte(byte data)
    {
        return (byte)(data ^ GetNextByte());
    }

    #endregion
}
