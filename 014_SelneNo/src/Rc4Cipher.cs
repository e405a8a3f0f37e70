using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// RC4 stream cipher.
/// </summary>
internal sealed class Rc4Cipher
{
    private int indexI;
    private int indexJ;
    private readonly byte[] permutation = new byte[256];

    public Rc4Cipher()
    { }

    /// <summary>
    /// Encrypt an array in place
    /// </summary>
    public void Transform(byte[] data)
    {
        Transform(data, 0, data.Length, data, 0);
    }

    /// <summary>
    /// Encrypt an array into an output array
    /// </summary>
    public void Transform(byte[] data, byte[] output)
    {
        Transform(data, 0, data.Length, output, 0);
    }

    /// <summary>
    /// Encrypt a segment of an array in place
    /// </summary>
    public void Transform(byte[] data, int offset, int count)
    {
        Transform(data, offset, count, data, offset);
    }

    /// <summary>
    /// Encrypt a segment of an array
    /// </summary>
    public void Transform(byte[] data, int offset, int count, byte[] output, int outputOffset)
    {
        var end = count + offset;
        int index;
        for (index = offset; index < end; ++index)
        {
            // The byte casts keep both indices in 0..255. The indices persist across calls, so
            // splitting data over several calls continues the same keystream.
            this.indexI = (byte)(this.indexI + 1);
            this.indexJ = (byte)(this.permutation[this.indexI] + this.indexJ);

            var swap = (this.permutation[this.indexI]);
            this.permutation[this.indexI] = this.permutation[this.indexJ];
            this.permutation[this.indexJ] = swap;

            // Each byte is read before its output slot is written, so in-place use with the same
            // offset gives the same result.
            output[index - offset + outputOffset] = (byte)(data[index] ^ this.permutation[(byte)(this.permutation[this.indexI] + this.permutation[this.indexJ])]);
        }
    }

    /// <summary>
    /// Initializes the encryption key in standard RC4 fashion 
    /// </summary>
    public void Initialize(byte[] key)
    {
        // Initialize must run before any Transform, because it fills the permutation.
        Initialize(key, 0, key.Length);
    }

    /// <summary>
    /// Initializes the encryption key in standard RC4 fashion
    /// </summary>
    public void Initialize(byte[] key, int offset, int count)
    {
        var keyIndex = 0;
        int j = 0;

        for (int i = 0; i < 256; ++i)
        {
            this.permutation[i] = (byte)i;
        }

        // Resetting the indices makes a repeated Initialize restart the keystream from the
        // beginning.
        this.indexI = 0;
        this.indexJ = 0;

        for (int i = 0; i < 256; ++i)
        {
            j = (key[keyIndex + offset] + this.permutation[i] + j) & 255;

            var swap = (this.permutation[i]);
            this.permutation[i] = this.permutation[j];
            this.permutation[j] = swap;

            // The key repeats cyclically over count bytes. A count of 0 makes this modulo throw
            // DivideByZeroException.
            keyIndex = (keyIndex + 1) % count;
        }
    }
}
