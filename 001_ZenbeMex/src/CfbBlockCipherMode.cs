/*
 * Runs cipher feedback over an inner block transform. Each Transform call runs the inner transform
 * on the shift register cfbV and XORs the first blockSize bytes of the result with the input. It
 * then shifts the ciphertext segment into the register, so every call depends on the register
 * state the previous call left. Initialize must run before Transform. ResetBuffers puts the stored
 * IV back into the register so a new message can start with the same key.
 */
using System;

internal sealed class CfbBlockCipherMode : IReadableCursor, IHashSource
{
    private byte[] initialVector;
    private byte[] cfbV;
    private byte[] cfbOutV;
    private bool encrypting;
    private readonly int blockSize;
    private readonly IHashSource cipher;

    public CfbBlockCipherMode(IHashSource cipherMode, int ciphertextBlockBits)
    {
        // The segment size must be a whole number of bytes and at least 8 bits: 8 gives 1-byte
        // segments and 128 gives 16-byte segments, while 12 or 0 throws.
        if (ciphertextBlockBits < 8 || (ciphertextBlockBits & 7) != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077967864) + ciphertextBlockBits + StringTable2.Lookup(-2077767985), StringTable2.Lookup(-2077767950));
        }

        this.cipher = cipherMode;
        this.blockSize = ciphertextBlockBits / 8;
        // The IV, the register and the keystream buffer all take the inner transform's block size,
        // not the segment size.
        this.initialVector = new byte[cipherMode.GetHashSize()];
        this.cfbV = new byte[cipherMode.GetHashSize()];
        this.cfbOutV = new byte[cipherMode.GetHashSize()];
    }

    public IHashSource InnerTransform()
    {
        return cipher;
    }

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        encrypting = forEncryption;

        ByteWrapper2 fivParam = parameters as ByteWrapper2;
        if (fivParam != null)
        {
            byte[] iv = fivParam.ToArray();
            // A shorter IV is right-aligned and zero-padded on the left, so a 12-byte IV in a
            // 16-byte register gives offset 4 with bytes 0–3 cleared. An IV longer than the
            // register gives a negative offset, and the copy throws.
            int lastBlockOffset = this.initialVector.Length - iv.Length;
            Array.Copy(iv, 0, this.initialVector, lastBlockOffset, iv.Length);
            Array.Clear(this.initialVector, 0, lastBlockOffset);
            parameters = fivParam.GetInner();
        }

        // The register is reloaded from the IV on every Initialize, including one that only
        // changes the IV.
        ResetBuffers();

        // Null parameters leave the inner transform's key as it was and only reset the register.
        if (parameters != null)
        {
            // The inner transform is always keyed for the forward direction because both
            // directions only generate keystream from the register.
            cipher.Initialize(true, parameters);
        }
    }

    public string GetAlgorithmName()
    {
        return cipher.GetAlgorithmName() + StringTable2.Lookup(-2077769126) + (blockSize * 8);
    }

    public bool IsReusable()
    {
        return true;
    }

    /// <summary>
    /// This reports the feedback segment size in bytes, which is the amount each Transform call
    /// consumes and produces.
    /// </summary>
    public int GetHashSize()
    {
        return blockSize;
    }

    public int Transform(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!encrypting)
        {
            return DecryptBlock(input, inOff, output, outOff);
        }

        return EncryptBlock(input, inOff, output, outOff);
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        ArgumentChecks.daag(input, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOff, blockSize, StringTable2.Lookup(-2076847580));

        // cfbOutV receives the keystream block, and only its first blockSize bytes are used.
        cipher.Transform(cfbV, 0, cfbOutV, 0);

        //
        // XOR the cfbOutV with the input.
        //
        for (int i = 0; i < blockSize; i++)
        {
            output[outOff + i] = (byte)(cfbOutV[i] ^ input[inOff + i]);
        }

        // The register shifts left by one segment and the new ciphertext fills the tail: with a
        // 16-byte register and blockSize 1, bytes 1–15 move to 0–14 and the ciphertext byte goes
        // into byte 15.
        Array.Copy(cfbV, blockSize, cfbV, 0, cfbV.Length - blockSize);
        Array.Copy(output, outOff, cfbV, cfbV.Length - blockSize, blockSize);

        return blockSize;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        ArgumentChecks.daag(input, inOff, blockSize, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOff, blockSize, StringTable2.Lookup(-2076847580));

        cipher.Transform(cfbV, 0, cfbOutV, 0);

        // In decryption the input is the ciphertext, so the register can be updated before the
        // XOR, because cfbOutV already holds this step's keystream.
        Array.Copy(cfbV, blockSize, cfbV, 0, cfbV.Length - blockSize);
        Array.Copy(input, inOff, cfbV, cfbV.Length - blockSize, blockSize);

        //
        // XOR the cfbOutV with the input.
        //
        for (int i = 0; i < blockSize; ++i)
        {
            output[outOff + i] = (byte)(cfbOutV[i] ^ input[inOff + i]);
        }

        return blockSize;
    }

    public void ResetBuffers()
    {
        Array.Copy(initialVector, 0, cfbV, 0, initialVector.Length);
    }
}
