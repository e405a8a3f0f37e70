using System;

/// <summary>
/// Class implements CBC mode of block ciphers.
/// </summary>
internal sealed class CbcBlockMode : IStreamChain, IStreamDecoder
{
    // The initialization vector
    private byte[] iv;
    // The running block that is Xored with plain/cipher message block.
    private byte[] chainBlock;
    // The temp buffer
    private byte[] tempBlock;
    // The block size.
    private int blockSize;
    // The underlying block cipher.
    private IStreamDecoder cipher;

    // True to encrypt mode, false - to decrypt mode.
    private bool encrypting;

    /// <summary>
    /// Initializes a new instance of the <see cref="CbcBlockMode"/> class.
    /// </summary>
    /// <param name="underlayingCipher">Underlaying cipher.</param>
    public CbcBlockMode(IStreamDecoder underlayingCipher)
    {
        cipher = underlayingCipher;
        blockSize = underlayingCipher.Size();
        iv = new byte[blockSize];
        chainBlock = new byte[blockSize];
        tempBlock = new byte[blockSize];
    }

    #region IBlockCipher Members

    /// <summary>
    /// Gets underlaying algorithm.
    /// </summary>
    public IStreamDecoder Next
    {
        get { return cipher; }
    }

    /// <summary>
    /// Initializes cipher.
    /// </summary>
    /// <param name="encrypt">True to encrypt cipher text. False to decrypt it.</param>
    /// <param name="parameters">The initialization parameters.</param>
    public void Initialize(bool encrypt, ICipherParameters2 parameters)
    {
        // The previous direction is kept because a call without key parameters reuses the cipher's
        // current key, which may not switch direction.
        bool oldEncrypt = encrypting;
        encrypting = encrypt;

        AesKey p = parameters as AesKey;
        if (p != null)
        {
            // The IV must be exactly one cipher block long.
            if (p.GetIvLength() != blockSize)
                throw new ArgumentException(StringTable.Get(1247081952));

            // Copy the IV.
            p.CopyIv(iv, 0, blockSize);

            // Pass down the key with no IV.
            parameters = p.GetParameters();
        }
        else
        {
            // Without an IV wrapper the IV is cleared, so chaining starts from a block of zeros.
            ByteUtil.Fill(iv, 0);
        }

        // Resetting the cipher
        Advance();

        // Null parameters keep the key the cipher already holds; only the chaining state was reset
        // above.
        if (parameters != null)
        {
            cipher.Initialize(encrypting, parameters);
            return;
        }

        // Reusing the existing key is allowed only in the direction it was set up for.
        if (oldEncrypt != encrypting)
            throw new ArgumentException(StringTable.Get(1246158133));
    }

    /// <summary>
    /// Gets the name of this algorithm.
    /// </summary>
    public string AlgorithmName => cipher.AlgorithmName + StringTable.Get(1247081894);

    /// <summary>
    /// Gets a value indicating whether size of source data can vary.
    /// </summary>
    public bool HasNext => false;

    /// <summary>
    /// Gets blocksize of this cipher.
    /// </summary>
    /// <returns>
    /// The blocksize that this cipher operates with or 0 if cipher treats source data as stream.
    /// </returns>
    public int Size()
    {
        return cipher.Size();
    }

    /// <summary>
    /// Executes encryption/decryption of the specific block.
    /// </summary>
    /// <param name="inbuf">The input buffer that contains initial data.</param>
    /// <param name="inOff">Offset in buffer applied when reading initial data.</param>
    /// <param name="outbuf">The buffer to receive result data.</param>
    /// <param name="outOff">Offset in buffer applied when storing result data.</param>
    /// <returns>
    /// Returns number of processed bytes or -1 if not enough data is presented.
    /// </returns>
    public int ProcessBlock(byte[] inbuf, int inOff, byte[] outbuf, int outOff)
    {
        if (!encrypting)
            return DecryptBlock(inbuf, inOff, outbuf, outOff);

        return EncryptBlock(inbuf, inOff, outbuf, outOff);
    }

    /// <summary>
    /// Resets cipher to initial state.
    /// </summary>
    public void Advance()
    {
        // The chain block restarts from the IV, so the next block processed is chained to the IV
        // again.
        System.Array.Copy(iv, 0, chainBlock, 0, iv.Length);
        System.Array.Clear(tempBlock, 0, tempBlock.Length);
    }

    #endregion

    private int EncryptBlock(byte[] inbuf, int inOff, byte[] outbuf, int outOff)
    {
        // Both buffers must hold a full block from their offsets; partial blocks are rejected.
        ArgumentChecker.CheckInputBuffer(inbuf, inOff, blockSize, StringTable.Get(1247082355));
        ArgumentChecker.CheckOutputBuffer(outbuf, outOff, blockSize, StringTable.Get(1247080644));       

        // The plaintext is XORed in place into the previous ciphertext block (or the IV), and that
        // block is then encrypted.
        for (int i = 0; i < blockSize; i++)
            chainBlock[i] ^= inbuf[inOff + i];

        int r = cipher.ProcessBlock(chainBlock, 0, outbuf, outOff);

        // The ciphertext just written becomes the chain block for the next call.
        System.Array.Copy(outbuf, outOff, chainBlock, 0, chainBlock.Length);

        return r;
    }

    private int DecryptBlock(byte[] inbuf, int inOff, byte[] outbuf, int outOff)
    {
        ArgumentChecker.CheckInputBuffer(inbuf, inOff, blockSize, StringTable.Get(1247082355));
        ArgumentChecker.CheckOutputBuffer(outbuf, outOff, blockSize, StringTable.Get(1247080644));

        // The ciphertext is saved before decrypting because the input and output may be the same
        // buffer, which the cipher overwrites.
        System.Array.Copy(inbuf, inOff, tempBlock, 0, blockSize);

        int r = cipher.ProcessBlock(inbuf, inOff, outbuf, outOff);

        // XOR with the previous ciphertext block (or the IV) gives the plaintext.
        for (int i = 0; i < blockSize; i++)
            outbuf[outOff + i] ^= chainBlock[i];

        // The arrays are swapped rather than copied: the saved ciphertext becomes the chain block,
        // and the old chain array becomes scratch space.
        byte[] tmp = chainBlock;
        chainBlock = tempBlock;
        tempBlock = tmp;

        return r;
    }
}
