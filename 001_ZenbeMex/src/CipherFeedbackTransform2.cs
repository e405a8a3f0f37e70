/*
 * Runs a block transform in a cipher feedback mode. Each keystream block is the wrapped transform
 * applied to the feedback register, output is input XOR keystream, and ciphertext bytes are
 * shifted back into the register. The first block is plain feedback mode. The second and later
 * blocks run two bytes out of step: each block's first two bytes use keystream left over from the
 * previous register, and the rest use keystream recomputed after those two bytes are fed back.
 * Initialize must run before Transform, and ResetBuffers restarts the sequence from the IV.
 */
using System;

internal sealed class CipherFeedbackTransform2 : IReadableCursor, IHashSource
{
    private byte[] iv;

    private byte[] feedback;

    private byte[] keystream;

    private readonly IHashSource cipher;

    private readonly int blockSize;

    /// <summary>
    /// Takes only the values 0, blockSize and 2*blockSize. It selects the first-block, second-block
    /// or steady-state branch and stops growing once steady state is reached.
    /// </summary>
    private int processed;

    private bool forEncryption;

    public CipherFeedbackTransform2(IHashSource cipher)
    {
        this.cipher = cipher;
        blockSize = cipher.GetHashSize();
        iv = new byte[blockSize];
        feedback = new byte[blockSize];
        keystream = new byte[blockSize];
    }

    public IHashSource InnerTransform()
    {
        return cipher;
    }

    public string GetAlgorithmName()
    {
        return cipher.GetAlgorithmName() + StringTable2.Lookup(-2077757168);
    }

    public bool IsReusable()
    {
        return true;
    }

    public int GetHashSize()
    {
        return cipher.GetHashSize();
    }

    /// <summary>
    /// Handles exactly one blockSize chunk per call and always returns blockSize.
    /// </summary>
    public int Transform(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!forEncryption)
        {
            return DecryptBlock(input, inOff, output, outOff);
        }

        return EncryptBlock(input, inOff, output, outOff);
    }

    public void ResetBuffers()
    {
        processed = 0;
        Array.Copy(iv, 0, feedback, 0, feedback.Length);
    }

    /// <summary>
    /// A shorter IV is right-aligned behind leading zeros, so a 6-byte IV in an 8-byte block fills
    /// bytes 2–7 after two zero bytes. A longer IV is cut to its first blockSize bytes. Any other
    /// parameter type leaves the previous IV in place.
    /// </summary>
    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        this.forEncryption = forEncryption;
        ByteWrapper2 wrapper = parameters as ByteWrapper2;
        if (wrapper != null)
        {
            byte[] ivBytes = wrapper.ToArray();
            if (ivBytes.Length < iv.Length)
            {
                Array.Copy(ivBytes, 0, iv, iv.Length - ivBytes.Length, ivBytes.Length);
                int i = 0;
                int padLength = iv.Length - ivBytes.Length;
                while (i < padLength)
                {
                    iv[i] = 0;
                    i++;
                }
            }
            else
            {
                Array.Copy(ivBytes, 0, iv, 0, iv.Length);
            }

            parameters = wrapper.GetInner();
        }

        ResetBuffers();
        // The wrapped transform is always set up in the forward direction, because both encryption
        // and decryption only ever generate keystream from the register.
        cipher.Initialize(true, parameters);
    }

    private byte XorKeystream(byte value, int index)
    {
        return (byte)(keystream[index] ^ value);
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        ArgumentChecks.daag(input, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOff, blockSize, StringTable2.Lookup(-2076847580));
        // Steady state: keystream bytes blockSize-2 and blockSize-1, computed from the previous
        // register, cover the first two bytes. Those ciphertext bytes go to the register's tail,
        // then the keystream is refreshed so that input byte i pairs with keystream byte i-2.
        if (processed > blockSize)
        {
            feedback[blockSize - 2] = (output[outOff] = XorKeystream(input[inOff], blockSize - 2));
            feedback[blockSize - 1] = (output[outOff + 1] = XorKeystream(input[inOff + 1], blockSize - 1));
            cipher.Transform(feedback, 0, keystream, 0);
            for (int i = 2; i < blockSize; i++)
            {
                feedback[i - 2] = (output[outOff + i] = XorKeystream(input[inOff + i], i - 2));
            }
        }
        else if (processed == 0)
        {
            cipher.Transform(feedback, 0, keystream, 0);
            for (int j = 0; j < blockSize; j++)
            {
                feedback[j] = (output[outOff + j] = XorKeystream(input[inOff + j], j));
            }

            processed += blockSize;
        }
        else if (processed == blockSize)
        {
            cipher.Transform(feedback, 0, keystream, 0);
            output[outOff] = XorKeystream(input[inOff], 0);
            output[outOff + 1] = XorKeystream(input[inOff + 1], 1);
            Array.Copy(feedback, 2, feedback, 0, blockSize - 2);
            Array.Copy(output, outOff, feedback, blockSize - 2, 2);
            cipher.Transform(feedback, 0, keystream, 0);
            for (int k = 2; k < blockSize; k++)
            {
                feedback[k - 2] = (output[outOff + k] = XorKeystream(input[inOff + k], k - 2));
            }

            processed += blockSize;
        }

        return blockSize;
    }

    /// <summary>
    /// Mirrors EncryptBlock, but it feeds the incoming ciphertext into the register instead of the
    /// produced output, and it reads each input byte before writing the matching output byte.
    /// </summary>
    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        ArgumentChecks.daag(input, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOff, blockSize, StringTable2.Lookup(-2076847580));
        if (processed > blockSize)
        {
            byte value = input[inOff];
            feedback[blockSize - 2] = value;
            output[outOff] = XorKeystream(value, blockSize - 2);
            value = input[inOff + 1];
            feedback[blockSize - 1] = value;
            output[outOff + 1] = XorKeystream(value, blockSize - 1);
            cipher.Transform(feedback, 0, keystream, 0);
            for (int i = 2; i < blockSize; i++)
            {
                value = input[inOff + i];
                feedback[i - 2] = value;
                output[outOff + i] = XorKeystream(value, i - 2);
            }
        }
        else if (processed == 0)
        {
            cipher.Transform(feedback, 0, keystream, 0);
            int j = 0;
            while (j < blockSize)
            {
                feedback[j] = input[inOff + j];
                output[outOff + j] = XorKeystream(input[inOff + j], j);
                j++;
            }

            processed += blockSize;
        }
        else if (processed == blockSize)
        {
            cipher.Transform(feedback, 0, keystream, 0);
            byte first = input[inOff];
            byte second = input[inOff + 1];
            output[outOff] = XorKeystream(first, 0);
            output[outOff + 1] = XorKeystream(second, 1);
            Array.Copy(feedback, 2, feedback, 0, blockSize - 2);
            feedback[blockSize - 2] = first;
            feedback[blockSize - 1] = second;
            cipher.Transform(feedback, 0, keystream, 0);
            for (int k = 2; k < blockSize; k++)
            {
                byte current = input[inOff + k];
                feedback[k - 2] = current;
                output[outOff + k] = XorKeystream(current, k - 2);
            }

            processed += blockSize;
        }

        return blockSize;
    }
}
