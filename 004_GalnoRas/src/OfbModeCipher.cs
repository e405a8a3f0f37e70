/*
 * Runs a block cipher in output feedback mode. The cipher only ever encrypts a shift register
 * (ofbV), and blockSize bytes of its output are XORed with the data, so the same routine both
 * encrypts and decrypts. Initialize loads the IV and resets. Each Process call then consumes one
 * blockSize chunk and shifts the register.
 */
using System;

internal sealed class OfbModeCipher : ICipher
{
    private byte[] iv;
    private byte[] ofbV;
    private byte[] ofbOutV;
    private readonly int blockSize;
    private readonly ICipher cipher;
    public OfbModeCipher(ICipher cipher, int bitBlockSize)
    {
        this.cipher = cipher;
        // bitBlockSize is in bits. For example, 8 gives one byte per Process call, while the
        // register always stays the cipher's full block size.
        blockSize = bitBlockSize / 8;
        iv = new byte[cipher.BlockSize()];
        ofbV = new byte[cipher.BlockSize()];
        ofbOutV = new byte[cipher.BlockSize()];
    }

    public ICipher GetUnderlyingCipher()
    {
        return cipher;
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        if (parameters is ParametersWithIv)
        {
            ParametersWithIv ivParameters = (ParametersWithIv)parameters;
            byte[] ivBytes = ivParameters.GetIv();
            // A shorter IV is right-aligned and zero-padded on the left. For example, a 12-byte IV
            // for a 16-byte cipher fills iv[4..15] and zeros iv[0..3]. A longer IV is cut to its
            // first iv.Length bytes. Without ParametersWithIv, iv keeps its previous contents.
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
            parameters = ivParameters.GetParameters();
        }
        Reset();
        // The underlying cipher is always set for encryption, whatever forEncryption says, because
        // OFB only encrypts the register.
        cipher.Initialize(true, parameters);
    }

    public string Algorithm()
    {
        return cipher.Algorithm() + "/OFB" + (blockSize * 8);
    }

    public bool IsReusable()
    {
        return true;
    }

    public int BlockSize()
    {
        return blockSize;
    }

    public int Process(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + blockSize > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }
        if (outOff + blockSize > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }
        cipher.Process(ofbV, 0, ofbOutV, 0);
        for (int i = 0; i < blockSize; i++)
        {
            output[outOff + i] = (byte)(ofbOutV[i] ^ input[inOff + i]);
        }
        // Shifts the register left by blockSize bytes and appends the keystream just used. When
        // blockSize equals the cipher block size, the whole register becomes ofbOutV.
        Array.Copy(ofbV, blockSize, ofbV, 0, ofbV.Length - blockSize);
        Array.Copy(ofbOutV, 0, ofbV, ofbV.Length - blockSize, blockSize);
        return blockSize;
    }

    public void Reset()
    {
        Array.Copy(iv, 0, ofbV, 0, iv.Length);
        cipher.Reset();
    }
}
