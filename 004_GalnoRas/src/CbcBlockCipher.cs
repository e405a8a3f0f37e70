using System;

/// <summary>
/// implements a Cipher-Block-Chaining (CBC) mode on top of a block cipher.
/// </summary>
internal sealed class CbcBlockCipher : IBlockCipher
{
    private byte[] iv;
    private byte[] cbcV;
    private byte[] cbcNextV;
    private int blockSize;
    private IBlockCipher cipher;
    private bool encrypting;
    /**
    * Basic constructor.
    *
    * @param cipher the block cipher to be used as the basis of chaining.
    */
    public CbcBlockCipher(
        IBlockCipher cipher)
    {
        this.cipher = cipher;
        this.blockSize = cipher.GetBlockSize();

        // All buffers match the inner block size. The IV stays all zeros until Init supplies one.
        this.iv = new byte[blockSize];
        this.cbcV = new byte[blockSize];
        this.cbcNextV = new byte[blockSize];
    }

    /**
    * return the underlying block cipher that we are wrapping.
    *
    * @return the underlying block cipher that we are wrapping.
    */
    public IBlockCipher GetInnerCipher()
    {
        return cipher;
    }

    /**
    * Initialise the cipher and, possibly, the initialisation vector (IV).
    * If an IV isn't passed as part of the parameter, the IV will be all zeros.
    *
    * @param encrypting if true the cipher is initialised for
    *  encryption, if false for decryption.
    * @param params the key and other data required by the cipher.
    * @exception ArgumentException if the params argument is
    * inappropriate.
    */
    public void Init(
        bool forEncryption,
        ByteArrayBase parameters)
    {
        this.encrypting = forEncryption;
        if (parameters is ParametersWithIV)
        {
            ParametersWithIV ivParam = (ParametersWithIV)parameters;

            byte[] ivBytes = ivParam.GetIV();
            // A CBC chaining value must be exactly one block long.
            if (ivBytes.Length != blockSize)
                throw new ArgumentException("initialisation vector must be the same length as block size");

            // Kept in iv so Reset can restore the chain. When Init gets no IV, the last stored one
            // (zeros at first) stays in use.
            System.Array.Copy(ivBytes, 0, iv, 0, ivBytes.Length);

            parameters = ivParam.GetParameters();
        }

        // Restarts the chain from the IV just stored and resets the inner cipher before it is
        // re-initialised.
        Reset();

        cipher.Init(encrypting, parameters);
    }

    /**
    * return the algorithm name and mode.
    *
    * @return the name of the underlying algorithm followed by "/CBC".
    */
    public string AlgorithmName
    {
        get { return cipher.AlgorithmName + "/CBC"; }
    }

    public bool IsPartialBlockSupported
    {
        // Each ProcessBlock call consumes exactly one whole block.
        get { return false; }
    }

    /**
    * return the block size of the underlying cipher.
    *
    * @return the block size of the underlying cipher.
    */
    public int GetBlockSize()
    {
        return cipher.GetBlockSize();
    }

    /**
    * Process one block of input from the array in and write it to
    * the out array.
    *
    * @param in the array containing the input data.
    * @param inOff offset into the in array the data starts at.
    * @param out the array the output data will be copied into.
    * @param outOff the offset into the out array the output will start at.
    * @exception DataLengthException if there isn't enough data in in.
    * @return the number of bytes processed and produced.
    */
    public int ProcessBlock(
        byte[] input,
        int inOff,
        byte[] output,
        int outOff)
    {
        return encrypting
            ? EncryptBlock(input, inOff, output, outOff)
            : DecryptBlock(input, inOff, output, outOff);
    }

    /**
    * reset the chaining vector back to the IV and reset the underlying
    * cipher.
    */
    public void Reset()
    {
        // The next block chains from the IV again.
        System.Array.Copy(iv, 0, cbcV, 0, iv.Length);
        System.Array.Clear(cbcNextV, 0, cbcNextV.Length);

        cipher.Reset();
    }

    /**
    * Do the appropriate chaining step for CBC mode encryption.
    *
    * @param in the array containing the data to be encrypted.
    * @param inOff offset into the in array the data starts at.
    * @param out the array the encrypted data will be copied into.
    * @param outOff the offset into the out array the output will start at.
    * @exception DataLengthException if there isn't enough data in in.
    * @return the number of bytes processed and produced.
    */
    private int EncryptBlock(
        byte[] input,
        int inOff,
        byte[] outBytes,
        int outOff)
    {
        // Only the input length is checked here.
        if (inOff + this.blockSize > input.Length)
            throw new DataLengthException2("input buffer too short");

        // In place: cbcV becomes plaintext XOR the previous ciphertext, or XOR the IV for the
        // first block.
        for (var i = 0; i < blockSize; i++)
            cbcV[i] ^= input[inOff + i];

        int ret = cipher.ProcessBlock(cbcV, 0, outBytes, outOff);

        // The ciphertext becomes the chaining value, so block 2 is XORed with block 1's
        // ciphertext.
        System.Array.Copy(outBytes, outOff, cbcV, 0, cbcV.Length);

        return ret;
    }

    /**
    * Do the appropriate chaining step for CBC mode decryption.
    *
    * @param in the array containing the data to be decrypted.
    * @param inOff offset into the in array the data starts at.
    * @param out the array the decrypted data will be copied into.
    * @param outOff the offset into the out array the output will start at.
    * @exception DataLengthException if there isn't enough data in in.
    * @return the number of bytes processed and produced.
    */
    private int DecryptBlock(
        byte[] input,
        int inOff,
        byte[] outBytes,
        int outOff)
    {
        if (inOff + blockSize > input.Length)
            throw new DataLengthException2("input buffer too short");

        // Saved first because input and output may be the same buffer, and decrypting in place
        // would destroy the ciphertext needed for the next block.
        System.Array.Copy(input, inOff, cbcNextV, 0, blockSize);

        int ret = cipher.ProcessBlock(input, inOff, outBytes, outOff);

        // Plaintext is the decrypted block XOR the previous ciphertext, or XOR the IV for the
        // first block.
        for (int i = 0; i < blockSize; i++)
        {
            outBytes[outOff + i] ^= cbcV[i];
        }

        // swap the back up buffer into next position
        byte[] tmp;

        // Swapping instead of copying: cbcV now holds this block's ciphertext, and cbcNextV is
        // reused as scratch.
        tmp = cbcV;
        cbcV = cbcNextV;
        cbcNextV = tmp;

        return ret;
    }
}
