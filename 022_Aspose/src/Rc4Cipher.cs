/// <summary>
/// Encrypt or decrypt data with RC4 algorithm.
/// </summary>
internal sealed class Rc4Cipher
{
    /// <summary>
    /// The two indices and the 256-byte permutation persist between calls, so consecutive Crypt
    /// calls continue one keystream. KeySchedule refills the permutation and resets both indices.
    /// </summary>
    private int indexI;
    private int indexJ;
    private readonly byte[] state = new byte[256];

    #region METHODS

    /// <summary>
    /// Crypts the data in place.
    /// </summary>
    public void Crypt(byte[] data)
    {
        CryptBlock(data, 0, data.Length, data, 0);
    }

    public void Crypt(byte[] data, byte[] buf)
    {
        CryptBlock(data, 0, data.Length, buf, 0);
    }

    public void Crypt(byte[] data, int offset, int length)
    {
        CryptBlock(data, offset, length, data, offset);
    }

    /// <summary>
    /// Encryption and decryption are the same XOR. Output goes to buf starting at bufOffset, which
    /// may be the input array itself.
    /// </summary>
    public void CryptBlock(byte[] data, int offset, int length, byte[] buf, int bufOffset)
    {
        int dataLength = length + offset;

        for (int i = offset; i < dataLength; i++)
        {
            // The masks keep both indices in 0..255. Each step swaps two state bytes and XORs the
            // data byte with the state byte at their wrapped sum.
            indexI = (indexI + 1) & 0xff;
            indexJ = (state[indexI] + indexJ) & 0xff;

            byte temp = state[indexI];
            state[indexI] = state[indexJ];
            state[indexJ] = temp;

            buf[i - offset + bufOffset] = (byte)(data[i] ^ state[(state[indexI] + state[indexJ]) & 0xff]);
        }
    }

    /// <summary>
    /// Используется, чтобы сделать ключ.
    /// </summary>
    public void KeySchedule(byte[] sourceKey)
    {
        KeySchedule(sourceKey, 0, sourceKey.Length);
    }

    /// <summary>
    /// Используется, чтобы сделать ключ.
    /// </summary>
    public void KeySchedule(byte[] sourceKey, int offset, int length)
    {
        int offsetresult = 0;
        int z = 0;
        for (int i = 0; i < 256; i++)
        {
            state[i] = (byte)i;
        }
        indexI = 0;
        indexJ = 0;
        for (int i = 0; i < 256; i++)
        {
            // Key bytes are reused cyclically. For example, a 5-byte key is applied about 51 times
            // over the 256 steps, and a length of 0 throws DivideByZeroException at the first
            // modulo.
            z = ((sourceKey[offsetresult + offset]) + state[i] + z) & 0xff;
            byte ui = state[i];
            state[i] = state[z];
            state[z] = ui;
            offsetresult = (offsetresult + 1) % length;
        }
    }
    #endregion
}
