/*
 * Turns a block cipher into cipher feedback mode. Each call encrypts a shift register with the
 * wrapped cipher, XORs the leading bytes of the result with the input, then shifts the ciphertext
 * bytes into the register. Initialize loads the IV and must run before Process, and Reset rewinds
 * the register to that IV.
 */
using System;

#pragma warning disable
internal sealed class CfbBlockCipher : ICipher
{
    private byte[] iv;
    private byte[] cfbV;
    private byte[] cfbOutV;
    private readonly int blockSize;
    private readonly ICipher cipher;
    private bool encrypting;

    /// <summary>
    /// bitBlockSize is the feedback width in bits, so 8 gives one byte per Process call. The
    /// register, IV and cipher output buffers all take the wrapped cipher's block size.
    /// </summary>
    public CfbBlockCipher(ICipher cipher, int bitBlockSize)
    {
        this.cipher = cipher;
        this.blockSize = bitBlockSize / 8;
        this.iv = new byte[cipher.BlockSize()];
        this.cfbV = new byte[cipher.BlockSize()];
        this.cfbOutV = new byte[cipher.BlockSize()];
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        this.encrypting = forEncryption;
        if (parameters is ParametersWithIv valueWithParent)
        {
            var ivBytes = valueWithParent.GetIv();
            // A short IV is copied into the end of the IV buffer. A long one is cut to the cipher
            // block size.
            if (ivBytes.Length < this.iv.Length)
                Array.Copy(ivBytes, 0, this.iv, this.iv.Length - ivBytes.Length, ivBytes.Length);
            else
                Array.Copy(ivBytes, 0, this.iv, 0, this.iv.Length);
            parameters = valueWithParent.GetParameters();
        }
        this.Reset();
        // The wrapped cipher is always set up for encryption, because CFB decryption also encrypts
        // the register.
        this.cipher.Initialize(true, parameters);
    }

    public string Algorithm() => this.cipher.Algorithm() + "/CFB" + (this.blockSize * 8);

    public bool IsReusable() => true;

    public int BlockSize() => this.blockSize;

    public int Process(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + this.blockSize > input.Length)
            throw new DataLengthException("input buffer too short");
        if (outOff + this.blockSize > output.Length)
            throw new DataLengthException("output buffer too short");
        this.cipher.Process(this.cfbV, 0, this.cfbOutV, 0);
        // Shift the register left by blockSize bytes and append the new ciphertext. With a 16-byte
        // cipher and CFB8, one byte drops off the front each call.
        Array.Copy(this.cfbV, this.blockSize, this.cfbV, 0, this.cfbV.Length - this.blockSize);
        int tail = this.cfbV.Length - this.blockSize;
        for (int index = 0; index < this.blockSize; ++index)
        {
            byte inByte = input[inOff + index];
            output[outOff + index] = (byte)(this.cfbOutV[index] ^ inByte);
            // Both directions feed ciphertext back: the output when encrypting and the input when
            // decrypting.
            this.cfbV[tail + index] = this.encrypting ? output[outOff + index] : inByte;
        }
        return this.blockSize;
    }

    public void Reset()
    {
        this.iv.CopyTo(this.cfbV, 0);
        this.cipher.Reset();
    }

    public void GenerateKeystream(byte[] output)
    {
        this.cipher.Process(this.cfbV, 0, output, 0);
    }
}
