using System;

/// <summary>
/// Represents RC5-32 block cipher. Please find more details:
/// https://en.wikipedia.org/wiki/RC5
/// </summary>
internal sealed class Rc5Engine : ICipher
{
    #region Private Members

    /// <summary>
    /// RC5 needs all words to wrap modulo 2^32, so these are kept as int and rely on unchecked
    /// overflow.
    /// </summary>
    private static readonly int P32 = -1209970333;  // The magic constant P32 (0xB7E15163)
    private static readonly int Q32 = -1640531527;  // The magic constant Q32 (0x9E3779B9)
    private int rounds;         // The number of iterations in the algorithm
    private int[] roundKeys;       // Round keys
    private bool forEncryption;        // Encryption/decryption flag

    /// <summary>
    /// Constructor
    /// </summary>
    public Rc5Engine()
    {
        // Default round count. It is used by the KeyParameter path, which does not carry its own
        // count.
        this.rounds = 12;
    }

    /// <summary>
    /// Gets the name of the algorithm.
    /// </summary>
    public string Algorithm
    {
        get { return "RC5-32"; }
    }

    /// <summary>
    /// Gets whether the cipher may be reused.
    /// </summary>
    public bool IsReusable
    {
        get { return false; }
    }

    /// <summary>
    /// Gets the block size in bytes.
    /// </summary>
    /// <returns>The block size.</returns>
    public int BlockSize()
    {
        return 8;
    }

    /// <summary>
    /// Initialize the symmetric algorithm.
    /// </summary>
    /// <param name="forEncryption">
    /// Whether to initialize for encryption. Set true for encryption, false for decryption.
    /// </param>
    /// <param name="parameters">Parameters for cipher initialization</param>
    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        // Rounds must be set before SetKey, because the key schedule is sized from the round
        // count.
        if (typeof(Rc5Cipher).IsInstanceOfType(parameters))
        {
            Rc5Cipher rc5Parameters = (Rc5Cipher)parameters;
            rounds = rc5Parameters.GetRounds();
            SetKey(rc5Parameters.GetKeyCopy());
        }
        else if (typeof(KeyParameter).IsInstanceOfType(parameters))
        {
            KeyParameter keyParameter = (KeyParameter)parameters;
            // Keeps the current round count: 12, or the count from an earlier Rc5Cipher
            // initialisation.
            SetKey(keyParameter.GetKeyCopy());
        }
        else
        {
            throw new ArgumentException("invalid parameter passed to RC532 init - " + parameters.GetType().ToString());
        }

        // Process reads this flag, so Initialize must run before any block is processed.
        this.forEncryption = forEncryption;
    }

    /// <summary>
    /// Block cipher operation
    /// </summary>
    /// <param name="input">The input data</param>
    /// <param name="inOff">Array offset</param>
    /// <param name="output">The output data array</param>
    /// <param name="outOff">Array offset</param>
    /// <returns>Operation result</returns>
    public int Process(byte[] input, int inOff, byte[] output, int outOff)
    {
        // Each call handles one 8-byte block at inOff and writes 8 bytes at outOff. No padding is
        // applied.
        return (this.forEncryption ? this.EncryptBlock(input, inOff, output, outOff) : this.DecryptBlock(input, inOff, output, outOff));
    }

    /// <summary>
    /// Reset the algorithm
    /// </summary>
    public void Reset()
    {
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// The key schedule
    /// </summary>
    /// <param name="key">The key bytes</param>
    private void SetKey(byte[] key)
    {
        // The key needs at least one byte. With an empty key, keyWords is empty and the mixing
        // loop indexes past it.
        int[] keyWords = new int[(key.Length + 3) / 4];

        // Convert the key bytes to words in little-endian order
        for (int i = 0; i != key.Length; i++)
        {
            // Little-endian packing. For example, bytes 01 02 03 04 05 give words 0x04030201 and
            // 0x00000005.
            keyWords[(int)((uint)i / 4)] += (key[i] & 0xFF) << (8 * (i % 4));
        }

        // Two words per round plus two for pre- and post-whitening. With 12 rounds that is 26
        // words.
        this.roundKeys = new int[2 * (this.rounds + 1)];

        // Initialize round keys
        this.roundKeys[0] = P32;
        for (int i = 1; i < this.roundKeys.Length; i++)
        {
            this.roundKeys[i] = this.roundKeys[i - 1] + Q32;
        }

        int a, b, roundIndex, wordIndex, step, iterations;
        // Mixing runs 3 * max(key words, round keys) steps. A 16-byte key with 12 rounds gives 3 *
        // 26 = 78 steps.
        if (keyWords.Length > this.roundKeys.Length)
        {
            iterations = 3 * keyWords.Length;
        }
        else
        {
            iterations = 3 * this.roundKeys.Length;
        }

        a = 0;
        b = 0;
        roundIndex = 0;
        wordIndex = 0;

        // Mix the key bytes in to the round keys
        for (step = 0; step < iterations; step++)
        {
            a = this.roundKeys[roundIndex] = RotateLeft(this.roundKeys[roundIndex] + a + b, 3);
            // The rotation amount a + b is data-dependent. Only its low 5 bits are used by
            // RotateLeft.
            b = keyWords[wordIndex] = RotateLeft(keyWords[wordIndex] + a + b, a + b);
            roundIndex = (roundIndex + 1) % this.roundKeys.Length;
            wordIndex = (wordIndex + 1) % keyWords.Length;
        }
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        int firstWord = BytesToWord(input, inOff);
        int a = firstWord + this.roundKeys[0];
        int b = BytesToWord(input, inOff + 4) + this.roundKeys[1];
        for (int i = 1; i <= this.rounds; i++)
        {
            // The rotation count comes from the other half, so the two updates must stay in this
            // order.
            a = RotateLeft(a ^ b, b) + this.roundKeys[2 * i];
            b = RotateLeft(b ^ a, a) + this.roundKeys[2 * i + 1];
        }

        WordToBytes(a, output, outOff);
        WordToBytes(b, output, outOff + 4);
        return 4 + 4;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        int a = BytesToWord(input, inOff);
        int b = BytesToWord(input, inOff + 4);
        for (int i = this.rounds; i >= 1; i--)
        {
            // Undoes the encryption steps in reverse: b first, then a, from the last round down to
            // round 1.
            b = RotateRight(b - this.roundKeys[2 * i + 1], a) ^ a;
            a = RotateRight(a - this.roundKeys[2 * i], b) ^ b;
        }

        // The whitening keys are subtracted last, matching the additions done first in
        // EncryptBlock.
        WordToBytes(a - this.roundKeys[0], output, outOff);
        WordToBytes(b - this.roundKeys[1], output, outOff + 4);

        return 4 + 4;
    }

    /// <summary>
    /// Rotate the integer left
    /// </summary>
    /// <param name="x">The integer to rotate</param>
    /// <param name="y">The number of bits to rotate</param>
    /// <returns>Bits rotated left</returns>
    private int RotateLeft(int x, int y)
    {
        // y & 0x1F keeps rotations in 0..31. At 0, the right shift by 32 masks to 0 in C#, so x is
        // returned unchanged.
        return (int)((uint)x << (y & 0x1F)) | (int)((uint)x >> (32 - (y & 0x1F)));
    }

    /// <summary>
    /// Rotate the integer right
    /// </summary>
    /// <param name="x">The integer to rotate</param>
    /// <param name="y">The number of bits to rotate</param>
    /// <returns>Bits rotated right</returns>
    private int RotateRight(int x, int y)
    {
        return (int)((uint)x >> (y & 0x1F)) | (int)((uint)x << (32 - (y & 0x1F)));
    }

    /// <summary>
    /// Byte-word conversion
    /// </summary>
    /// <param name="bytes">Array of bytes</param>
    /// <param name="i">Array offset</param>
    /// <returns>Integer representation of bytes</returns>
    private int BytesToWord(byte[] bytes, int i)
    {
        // Little-endian. Needs four readable bytes from i.
        return ((int)bytes[i] & 0xFF)
                | (((int)bytes[i + 1] & 0xFF) << 8)
                | (((int)bytes[i + 2] & 0xFF) << 16)
                | (((int)bytes[i + 3] & 0xFF) << 24);
    }

    /// <summary>
    /// Word-byte conversion
    /// </summary>
    /// <param name="val">Value to be converted</param>
    /// <param name="bytes">Array of bytes</param>
    /// <param name="offset">Array offset</param>
    private void WordToBytes(int val, byte[] bytes, int offset)
    {
        bytes[offset] = (byte)val;
        bytes[offset + 1] = (byte)(val >> 8);
        bytes[offset + 2] = (byte)(val >> 16);
        bytes[offset + 3] = (byte)(val >> 24);
    }
    #endregion
}
