using System;

/// <summary>
/// Cipher block chaining mode over an underlying block transform.
/// </summary>
internal sealed class CipherFeedbackTransform
    : IReadableCursor, IHashSource
{
    /// <summary>
    /// Chaining state: IV holds the starting vector, cbcV the previous ciphertext block, and
    /// cbcNextV the incoming ciphertext saved during decryption.
    /// </summary>
    private byte[] IV;
    private byte[] cbcV;
    private byte[] cbcNextV;
    private int blockSize;
    private IHashSource cipher;
    private bool encrypting;

    /// <summary>
    /// Basic constructor.
    /// </summary>
    public CipherFeedbackTransform(IHashSource cipher)
    {
        this.cipher = cipher;
        // All three buffers are sized to the inner transform's block size, so every later block
        // operation works on exactly this many bytes.
        this.blockSize = cipher.GetHashSize();

        this.IV = new byte[blockSize];
        this.cbcV = new byte[blockSize];
        this.cbcNextV = new byte[blockSize];
    }

    public IHashSource InnerTransform => cipher;

    /**
    * Initialise the cipher and, possibly, the initialisation vector (IV).
    * If an IV isn't passed as part of the parameter, the IV will be all zeros.
    *
    * @param encrypting if true the cipher is initialised for
    *  encryption, if false for decryption.
    * @param parameters the key and other data required by the cipher.
    * @exception ArgumentException if the IV is not blockSize long.
    */
    public void Initialize(
        bool encrypting,
        ICipherParameters parameters)
    {
        // The previous direction is kept so that an IV-only re-initialisation can be rejected when
        // it would also flip the direction.
        bool oldEncrypting = this.encrypting;

        this.encrypting = encrypting;

        // When an IV wrapper is passed, its length must equal the block size; the inner parameters
        // are then unwrapped and passed on to the inner cipher.
        if (parameters is ByteWrapper2 p)
        {
            if (p.GetLength() != blockSize)
                throw new ArgumentException(StringTable2.Lookup(-2076846336));

            p.CopyTo(IV, 0, blockSize);

            parameters = p.GetInner();
        }
        else
        {
            // With no IV supplied, the starting vector is filled with zero bytes.
            ByteArrayHelper.achy(IV, (byte)0);
        }

        // The chain is restarted from the new IV before the inner cipher is touched, so any
        // earlier chaining state is dropped.
        ResetBuffers();

        // if null it's an IV changed only.
        if (parameters != null)
        {
            cipher.Initialize(encrypting, parameters);
        }
        else if (oldEncrypting != encrypting)
        {
            // A null inner parameter changes only the IV, and the inner cipher keeps its existing
            // key and direction, so a direction change is refused here.
            throw new ArgumentException(StringTable2.Lookup(-2077767816));
        }
    }

    /**
     * return the name of the underlying algorithm with a suffix appended.
     */
    public string GetAlgorithmName => cipher.GetAlgorithmName + StringTable2.Lookup(-2076846266);

    public bool IsReusable => false;

    public int GetHashSize()
    {
        return cipher.GetHashSize();
    }

    /**
     * Do the appropriate chaining step for CBC mode.
     * <p/>
     * For encryption the actions are:
     * <p/>
     * process the block
     * copy the cipher text to cbcV
     * <p/>
     * for decryption:
     * <p/>
     * copy the cipher text to cbcNextV
     * process the block
     * xor the result of the previous operation with the cbcV (the previous 'cipher text')
     * copy the cipher text back to cbcV (so it can be used in the next round)
     *
     * @param inBuf the input byte array.
     * @param inOff the offset at which the data starts within the input array.
     * @param outBuf the output byte array.
     * @param outOff the offset at which data starts within the output array.
     * @return the size of the data processed.
     */
    public int Transform(
        byte[] inBuf,
        int inOff,
        byte[] outBuf,
        int outOff)
    {
        // Each call handles exactly one block of blockSize bytes, in the direction chosen by the
        // last Initialize.
        return encrypting
            ? EncryptBlock(inBuf, inOff, outBuf, outOff)
            : DecryptBlock(inBuf, inOff, outBuf, outOff);
    }

    /**
    * Reset the chaining vector back to the IV.
    */
    public void ResetBuffers()
    {
        // cbcNextV is cleared as well, so no ciphertext left over from a previous run leaks into
        // the new chain.
        Array.Copy(IV, 0, cbcV, 0, IV.Length);
        Array.Clear(cbcNextV, 0, cbcNextV.Length);
    }

    /**
     * Encrypt the passed in block in CBC mode.
     *
     * @param inBuf the input byte array.
     * @param inOff the offset at which the data starts within the input array.
     * @param outBuf the output byte array.
     * @param outOff the offset at which data starts within the output array.
     * @return the size of the data processed.
     */
    private int EncryptBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
    {
        ArgumentChecks.daag(inBuf, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(outBuf, outOff, blockSize, StringTable2.Lookup(-2076847580));

        for (int i = 0; i < blockSize; i++)
        {
            // The plaintext is XORed into cbcV in place, so cbcV holds the input to the inner
            // cipher rather than the previous ciphertext until it is overwritten below.
            cbcV[i] ^= inBuf[inOff + i];
        }

        int length = cipher.Transform(cbcV, 0, outBuf, outOff);

        // copy ciphertext to cbcV
        Array.Copy(outBuf, outOff, cbcV, 0, cbcV.Length);

        return length;
    }

    /**
     * Decrypt the passed in block in CBC mode.
     *
     * @param inBuf the input byte array.
     * @param inOff the offset at which the data starts within the input array.
     * @param outBuf the output byte array.
     * @param outOff the offset at which data starts within the output array.
     * @return the size of the data processed.
     */
    private int DecryptBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
    {
        ArgumentChecks.daag(inBuf, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(outBuf, outOff, blockSize, StringTable2.Lookup(-2076847580));

        // copy ciphertext to cbcNextV
        Array.Copy(inBuf, inOff, cbcNextV, 0, blockSize);

        int length = cipher.Transform(inBuf, inOff, outBuf, outOff);

        for (int i = 0; i < blockSize; i++)
        {
            // The decrypted block is XORed with the previous ciphertext, which is the IV for the
            // first block.
            outBuf[outOff + i] ^= cbcV[i];
        }

        // swap cbcV and cbcNextV
        byte[] tmp = cbcV;
        cbcV = cbcNextV;
        cbcNextV = tmp;

        return length;
    }
}
