/*
 * Wraps a block cipher in OpenPGP-style cipher feedback mode, turning each full input block into
 * an output block of the same size. Initialize stores the IV, resets the feedback register and
 * always sets the inner cipher to encrypt, because both directions only XOR data with encrypted
 * feedback. Process then routes to EncryptBlock or DecryptBlock. Both use count to tell apart the
 * first block, the second block with its two-byte resynchronisation, and every later block. Reset
 * returns to the first-block state with the stored IV.
 */
using System;

internal sealed class OpenPgpCfbCipher : ICipher
{
    /// <summary>
    /// IV right-aligned to the block size; Reset copies it back into feedback.
    /// </summary>
    private byte[] iv;
    /// <summary>
    /// Register that is encrypted to make the next keystream; ciphertext bytes are written back
    /// into it as they are produced.
    /// </summary>
    private byte[] feedback;
    /// <summary>
    /// Keystream block, which is the encryption of feedback as of the last cipher call.
    /// </summary>
    private byte[] encryptedFeedback;
    private readonly ICipher cipher;
    private readonly int blockSize;
    /// <summary>
    /// Serves only as a state marker: 0 for the first block, blockSize for the second, and larger
    /// for all later blocks.
    /// </summary>
    private int count;
    private bool forEncryption;

    public OpenPgpCfbCipher(ICipher cipher)
    {
        this.cipher = cipher;
        blockSize = cipher.BlockSize();
        iv = new byte[blockSize];
        feedback = new byte[blockSize];
        encryptedFeedback = new byte[blockSize];
    }

    public ICipher GetUnderlyingCipher()
    {
        return cipher;
    }

    public string Algorithm
    {
        get
        {
            return cipher.Algorithm + "/OpenPGPCFB";
        }
    }

    public bool IsReusable
    {
        get
        {
            return true;
        }
    }

    public int BlockSize()
    {
        return cipher.BlockSize();
    }

    /// <summary>
    /// Always consumes and writes exactly one block; partial blocks are rejected by the length
    /// checks in the two block methods.
    /// </summary>
    public int Process(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (forEncryption)
        {
            return EncryptBlock(input, inOff, output, outOff);
        }
        return DecryptBlock(input, inOff, output, outOff);
    }

    public void Reset()
    {
        count = 0;
        Array.Copy(iv, 0, feedback, 0, feedback.Length);
        cipher.Reset();
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        this.forEncryption = forEncryption;
        if (parameters is ParametersWithIv)
        {
            ParametersWithIv ivParam = (ParametersWithIv)parameters;
            byte[] ivBytes = ivParam.GetIv();

            // A short IV is right-aligned and zero-padded on the left, so a 6-byte IV with an
            // 8-byte block fills iv[2..7] and zeroes iv[0..1]; a longer IV is cut to its first
            // blockSize bytes.
            if (ivBytes.Length < iv.Length)
            {
                Array.Copy(ivBytes, 0, iv, iv.Length - ivBytes.Length, ivBytes.Length);
                for (int i = 0; i < iv.Length - ivBytes.Length; i++)
                {
                    iv[i] = 0;
                }
            }
            else
            {
                Array.Copy(ivBytes, 0, iv, 0, iv.Length);
            }

            // The IV wrapper is removed so the inner cipher receives only the key parameters.
            parameters = ivParam.GetParameters();
        }

        // Must come after the IV copy, since Reset loads feedback from iv.
        Reset();

        // The forward direction serves decryption too, because output is input XOR
        // encryptedFeedback either way.
        cipher.Initialize(true, parameters);
    }

    /// <summary>
    /// XOR with one keystream byte; decryption uses the same call since XOR undoes itself.
    /// </summary>
    private byte EncryptByte(byte data, int blockOff)
    {
        return (byte)(encryptedFeedback[blockOff] ^ data);
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + blockSize > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }

        if (outOff + blockSize > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }

        // For later blocks, the first two bytes use the last two keystream bytes left from the
        // previous call, which completes the feedback register before it is encrypted again. The
        // rest use keystream 0 to blockSize-3, and their ciphertext fills feedback from the front.
        // With 16-byte blocks, output bytes 2..15 use keystream 0..13, and keystream 14 and 15
        // wait for the next block.
        if (count > blockSize)
        {
            byte inVal = input[inOff];
            output[outOff] = EncryptByte(inVal, blockSize - 2);
            feedback[blockSize - 2] = output[outOff];

            inVal = input[inOff + 1];
            output[outOff + 1] = EncryptByte(inVal, blockSize - 1);
            feedback[blockSize - 1] = output[outOff + 1];

            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 2; i < blockSize; i++)
            {
                inVal = input[inOff + i];
                output[outOff + i] = EncryptByte(inVal, i - 2);
                feedback[i - 2] = output[outOff + i];
            }
        }
        else if (count == 0)
        {
            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 0; i < blockSize; i++)
            {
                output[outOff + i] = EncryptByte(input[inOff + i], i);
                feedback[i] = output[outOff + i];
            }

            count += blockSize;
        }
        else if (count == blockSize)
        {
            cipher.Process(feedback, 0, encryptedFeedback, 0);


            output[outOff] = EncryptByte(input[inOff], 0);
            output[outOff + 1] = EncryptByte(input[inOff + 1], 1);

            Array.Copy(feedback, 2, feedback, 0, blockSize - 2);
            Array.Copy(output, outOff, feedback, blockSize - 2, 2);


            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 2; i < blockSize; i++)
            {
                feedback[i - 2] = output[outOff + i] = EncryptByte(input[inOff + i], i - 2);
            }
            count += blockSize;
        }
        return blockSize;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + blockSize > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }

        if (outOff + blockSize > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }

        // Mirrors the encrypt branch, except that feedback takes the incoming ciphertext bytes
        // before they are XORed, so both sides build the same register.
        if (count > blockSize)
        {
            byte inVal = input[inOff];
            feedback[blockSize - 2] = inVal;
            output[outOff] = EncryptByte(inVal, blockSize - 2);


            inVal = input[inOff + 1];
            feedback[blockSize - 1] = inVal;
            output[outOff + 1] = EncryptByte(inVal, blockSize - 1);
            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 2; i < blockSize; i++)
            {
                inVal = input[inOff + i];
                feedback[i - 2] = inVal;
                output[outOff + i] = EncryptByte(inVal, i - 2);
            }
        }
        else if (count == 0)
        {
            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 0; i < blockSize; i++)
            {
                feedback[i] = input[inOff + i];
                output[outOff + i] = EncryptByte(input[inOff + i], i);
            }

            count += blockSize;
        }
        else if (count == blockSize)
        {
            // Same steps as the second block in EncryptBlock; inVal1 and inVal2 are kept because
            // the ciphertext, not the output, goes into feedback.
            cipher.Process(feedback, 0, encryptedFeedback, 0);

            byte inVal1 = input[inOff];
            byte inVal2 = input[inOff + 1];
            output[outOff] = EncryptByte(inVal1, 0);
            output[outOff + 1] = EncryptByte(inVal2, 1);
            Array.Copy(feedback, 2, feedback, 0, blockSize - 2);
            feedback[blockSize - 2] = inVal1;
            feedback[blockSize - 1] = inVal2;

            cipher.Process(feedback, 0, encryptedFeedback, 0);

            for (int i = 2; i < blockSize; i++)
            {
                byte inVal = input[inOff + i];
                feedback[i - 2] = inVal;
                output[outOff + i] = EncryptByte(inVal, i - 2);
            }
            count += blockSize;
        }
        return blockSize;
    }
}
