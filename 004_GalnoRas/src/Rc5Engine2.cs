using System;

/// <summary>
/// Represents the service for RC564.
/// </summary>
internal sealed class Rc5Engine2 : ICipher
{
    #region Private Fields

    /// <summary>
    /// The word width is 64 bits. BLOCK_SIZE - 1 = 63 is also the rotation mask, so only the low 6
    /// bits of a rotation amount are used.
    /// </summary>
    private static readonly int BLOCK_SIZE = 64;
    /// <summary>
    /// A word is 8 bytes, and one block is two words (16 bytes).
    /// </summary>
    private static readonly int WORD_SIZE = BLOCK_SIZE/8;
    private int _rounds;
    private long[] _subkeys;
    private static readonly long MAGICP = unchecked((long) 0xb7e151628aed2a6bL);
    private static readonly long MAGICQ = unchecked((long) 0x9e3779b97f4a7c15L);
    private bool _forEncryption;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="Rc5Engine2"/> class.
    /// </summary>
    public Rc5Engine2()
    {
        // This is only the default. Initialize replaces it with the parameters' round count before
        // any subkeys are built.
        _rounds = 12;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Encryption algorithm name.
    /// </summary>
    /// <returns>Returns encryption algorithm name.</returns>
    public string Algorithm
    {
        get { return "RC5-64"; }
    }

    /// <summary>
    /// Returns whether the engine is reusable; always false.
    /// </summary>
    public bool IsReusable
    {
        get { return false; }
    }

    /// <summary>
    /// Returns the block size in bytes.
    /// </summary>
    /// <returns>Returns the block size in bytes.</returns>
    public int BlockSize()
    {
        return 2 * WORD_SIZE;
    }

    /// <summary>
    /// Initialize the encryption service.
    /// </summary>
    /// <param name="forEncryption">The indicator whether encryption required.</param>
    /// <param name="parameters">The encrypotion parameters.</param>
    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        if (!(parameters is Rc5Cipher))
            throw new ArgumentException("invalid parameter passed to RC564 init - " + parameters.GetType().ToString());

        Rc5Cipher p = ((Rc5Cipher) parameters);

        this._forEncryption = forEncryption;

        // Rounds must be set before SetKey, because the subkey table holds 2*(rounds+1) entries.
        // For example, 12 rounds give 26 subkeys.
        this._rounds = p.GetRounds();
        SetKey(p.GetKeyCopy());
    }

    /// <summary>
    /// Performs the encryption.
    /// </summary>
    /// <param name="source">The data to encyrpt.</param>
    /// <param name="indexIn">The index of source array.</param>
    /// <param name="destination">The receiver of encrypetd data.</param>
    /// <param name="indexOut">The index of destination array.</param>    
    /// <returns>Returns the encyrption data size.</returns>
    public int Process(byte[] source, int indexIn, byte[] destination, int indexOut)
    {
        // Initialize must run first, otherwise _subkeys is null. Each call handles exactly one
        // 16-byte block, and neither buffer is range-checked here.
        return this._forEncryption
            ? this.EncodeBlock(source, indexIn, destination, indexOut)
            : this.DecodeBlock(source, indexIn, destination, indexOut);
    }

    /// <summary>
    /// Resets the engine.
    /// </summary>
    public void Reset()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Key bytes are packed little-endian, 8 per word, rounding up. A 10-byte key gives 2 words. An
    /// empty key leaves L empty, and the first mixing step then throws IndexOutOfRangeException.
    /// </summary>
    private void SetKey(byte[] key)
    {
        //
        // KEY EXPANSION:
        //
        // There are 3 phases to the key expansion.
        //
        // Phase 1:
        //   Copy the secret key K[0...b-1] into an array L[0...c-1] of
        //   c = ceil(b/u), where u = w/8 is the number of bytes/word.
        //
        long[] L = new long[(key.Length + (WORD_SIZE - 1))/WORD_SIZE];

        for (int i = 0; i != key.Length; i++)
        {
            // For example, byte 9 goes into L[1] at bits 8 to 15.
            L[i/WORD_SIZE] += (long) (key[i] & 0xff) << (8*(i%WORD_SIZE));
        }

        //
        // Phase 2:
        //   Initialize S to a particular fixed pseudo-random bit pattern
        //
        _subkeys = new long[2*(this._rounds + 1)];
        _subkeys[0] = MAGICP;

        for (int i = 1; i < _subkeys.Length; i++)
        {
            _subkeys[i] = (_subkeys[i - 1] + MAGICQ);
        }

        //
        // Phase 3:
        //   Mix in the user's secret key in 3 passes.
        //
        long A, B;
        int ii, jj, v;

        // The mixing runs 3 * max(L.Length, _subkeys.Length) steps, so each word of both arrays is
        // updated at least three times. With 26 subkeys and a 2-word key this is 78 steps.
        if (L.Length > _subkeys.Length)
            v = 3*L.Length;
        else
            v = 3*_subkeys.Length;

        A = B = 0;
        ii = jj = 0;

        for (int i = 0; i < v; i++)
        {
            // Both arrays are rewritten in place. A and B carry the last written values into the
            // next step, so the step order matters.
            A = _subkeys[ii] = ShiftLeft(_subkeys[ii] + A + B, 3);
            B = L[jj] = ShiftLeft(L[jj] + A + B, A + B);

            ii = (ii + 1)%_subkeys.Length;
            jj = (jj + 1)%L.Length;
        }
    }

    private int EncodeBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
    {
        // The first two subkeys are added before the rounds. DecodeBlock subtracts them after its
        // rounds.
        long v0 = ReadLong(inBuf, inOff) + _subkeys[0];
        long v1 = ReadLong(inBuf, inOff + WORD_SIZE) + _subkeys[1];

        for (int i = 1; i <= _rounds; i++)
        {
            // Round i uses subkeys 2i and 2i+1, which is why the table needs 2*(rounds+1) entries.
            v0 = (ShiftLeft(v0 ^ v1, v1) + _subkeys[2*i]);
            v1 = (ShiftLeft(v1 ^ v0, v0) + _subkeys[2*i + 1]);
        }

        WriteLong(v0, outBuf, outOff);
        WriteLong(v1, outBuf, outOff + WORD_SIZE);

        return 2*WORD_SIZE;
    }

    private int DecodeBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
    {
        long v0 = ReadLong(inBuf, inOff);
        long v1 = ReadLong(inBuf, inOff + WORD_SIZE);

        for (int i = this._rounds; i >= 1; i--)
        {
            // Rounds are undone in reverse order, v1 before v0, because encoding updates v0 first
            // and then v1.
            v1 = ShiftRight(v1 - _subkeys[2*i + 1], v0) ^ v0;
            v0 = ShiftRight(v0 - _subkeys[2*i], v1) ^ v1;
        }

        WriteLong(v0 - _subkeys[0], outBuf, outOff);
        WriteLong(v1 - _subkeys[1], outBuf, outOff + WORD_SIZE);

        return 2*WORD_SIZE;
    }

    private long ShiftLeft(long x, long y)
    {
        // C# masks shift counts to 6 bits. When the amount is 0, the right shift by 64 becomes a
        // shift by 0, giving x | x = x, which is still a correct rotation.
        return x << (int) (y & (BLOCK_SIZE - 1)) | (long) ((ulong) x >> (int) (BLOCK_SIZE - (y & (BLOCK_SIZE - 1))));
    }

    private long ShiftRight(long x, long y)
    {
        return (long) ((ulong) x >> (int) (y & (BLOCK_SIZE - 1))) | x << (int) (BLOCK_SIZE - (y & (BLOCK_SIZE - 1)));
    }

    private long ReadLong(byte[] inBuf, int off)
    {
        long n = 0;
        for (int i = WORD_SIZE - 1; i >= 0; i--)
        {
            // The loop runs from the highest byte down, so inBuf[off] lands in the low 8 bits
            // (little-endian).
            n = (n << 8) + (inBuf[i + off] & 0xff);
        }

        return n;
    }

    private void WriteLong(long n, byte[] outBuf, int off)
    {
        for (int i = 0; i != WORD_SIZE; i++)
        {
            // The low byte is written first, matching ReadLong's byte order.
            outBuf[i + off] = (byte) n;
            n >>= 8;
        }
    }

    #endregion
}
