/*
 * Wraps a cipher whose block size is 1 so that it can be driven one byte at a time. Set
 * initializes the wrapped cipher with a direction and parameters, each Transform passes bytes
 * through its Process method, and Reset resets it.
 */
using System;

internal sealed class SingleByteCipherAdapter : IDataBlock
{
    private readonly ICipher cipher;
    /// <summary>
    /// This one-byte scratch buffer is reused by every single-byte Transform call, and the byte is
    /// processed in place.
    /// </summary>
    private readonly byte[] buffer = new byte[1];

    public SingleByteCipherAdapter(ICipher cipher)
    {
        if (cipher == null)
        {
            throw new ArgumentNullException("cipher");
        }
        if (cipher.BlockSize != 1)
        {
            throw new ArgumentException("block cipher block size != 1.", "cipher");
        }
        this.cipher = cipher;
    }

    public void Set(bool forEncryption, ICipherParameters parameters)
    {
        cipher.Initialize(forEncryption, parameters);
    }

    public string Text
    {
        get { return cipher.Algorithm; }
    }

    public byte Transform(byte input)
    {
        buffer[0] = input;
        cipher.Process(buffer, 0, buffer, 0);
        return buffer[0];
    }

    public void Transform(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        // Only the output bounds are checked. Each byte then goes through its own Process call at
        // matching offsets.
        if (outputOffset + length > output.Length)
        {
            throw new DataLengthException("output buffer too small in ProcessBytes()");
        }
        for (int i = 0; i != length; i++)
        {
            cipher.Process(input, inputOffset + i, output, outputOffset + i);
        }
    }

    public void Reset()
    {
        cipher.Reset();
    }
}
