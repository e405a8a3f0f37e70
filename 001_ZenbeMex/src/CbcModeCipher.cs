/*
 * Chains the blocks of an inner block cipher. Before encryption, each plaintext block is XORed
 * with the previous ciphertext block, or with the IV for the first block. After decryption, each
 * block is XORed with the previous ciphertext. Configure sets the direction and the IV and must
 * run before Transform. cbcV carries the chaining value from one Transform call to the next, and
 * Reset rewinds it to the IV.
 */
using System;

/// <summary>
/// Cipher block chaining mode on top of a block cipher.
/// </summary>
internal sealed class CbcModeCipher : IStreamCodec
{
    public CbcModeCipher(IStreamCodec innerCipher)
    {
        cipher = innerCipher;
        blockSize = innerCipher.GetBlockSize();
        iv = new byte[blockSize];
        cbcV = new byte[blockSize];
        cbcNextV = new byte[blockSize];
    }

    public IStreamCodec GetInnerCipher() { return cipher; }

    public void Configure(bool forEncryption, ICipherParameters parameters)
    {
        encrypting = forEncryption;
        // An IV wrapper is unwrapped so the inner cipher receives only the inner parameters;
        // without one, the IV stored by an earlier call is kept.
        if (parameters is ParametersWithIv ivParameters)
        {
            var authKey = ivParameters.GetIv();
            if (authKey.Length != blockSize)
            {
                throw new ArgumentException(StringTable.GetString(1247081952));
            }

            Array.Copy(authKey, 0, iv, 0, authKey.Length);
            parameters = ivParameters.GetParameters();
        }

        // Reset copies the new IV into cbcV, so the chain restarts before the inner cipher is
        // reconfigured.
        Reset();
        cipher.Configure(encrypting, parameters);
    }

    public string GetCodecName() => cipher.GetCodecName() + StringTable.GetString(1247081894);

    public bool IsReady() => false;

    public int GetBlockSize() => cipher.GetBlockSize();

    public int Transform(byte[] input, int inOff, byte[] output, int outOff) => !encrypting ? this.DecryptBlock(input, inOff, output, outOff) : this.EncryptBlock(input, inOff, output, outOff);

    public void Reset()
    {
        Array.Copy(iv, 0, cbcV, 0, iv.Length);
        Array.Clear(cbcNextV, 0, cbcNextV.Length);
        cipher.Reset();
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + blockSize > input.Length)
        {
            throw new DataLengthException(StringTable.GetString(1247082355));
        }

        for (var i = 0; i < blockSize; ++i)
        {
            // cbcV now holds plaintext XOR previous ciphertext; the ciphertext written to output
            // is then copied back as the next chaining value.
            cbcV[i] ^= input[inOff + i];
        }

        var length = cipher.Transform(cbcV, 0, output, outOff);
        Array.Copy(output, outOff, cbcV, 0, cbcV.Length);
        return length;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (inOff + blockSize > input.Length)
        {
            throw new DataLengthException(StringTable.GetString(1247082355));
        }

        // The ciphertext block is saved before decrypting so it survives even if output overlaps
        // input; the swap below makes it the next chaining value without allocating.
        Array.Copy(input, inOff, cbcNextV, 0, blockSize);
        var length = cipher.Transform(input, inOff, output, outOff);
        for (var i = 0; i < blockSize; ++i)
        {
            output[outOff + i] ^= cbcV[i];
        }

        var tmp = cbcV;
        cbcV = cbcNextV;
        cbcNextV = tmp;
        return length;
    }

    private byte[] iv;
    private byte[] cbcV;
    private byte[] cbcNextV;
    private int blockSize;
    private IStreamCodec cipher;
    private bool encrypting;
}
