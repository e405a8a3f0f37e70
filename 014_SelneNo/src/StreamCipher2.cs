/// <summary>
/// A byte-at-a-time cipher over a 16-bit running key: each output byte is the input XORed with the
/// key's high byte, and the key then advances from the ciphertext byte, so bytes must pass through
/// in stream order. The variant only chooses the starting key; any other value leaves it at 0.
/// </summary>
internal sealed class StreamCipher2
{
    #region Private Fields

    private int key;
    #endregion

    #region Constructors

    public StreamCipher2(CipherVariant variant)
    {
        switch (variant)
        {
            case CipherVariant.Encrypt:
                this.key = 55665;
                break;
            case CipherVariant.Decrypt:
                this.key = 4330;
                break;
        }
    }

    #endregion

    #region Public Methods

    public byte Decrypt(byte cipher)
    {
        // read plain character
        byte plain = (byte)((byte)(this.key >> 8) ^ cipher);
        this.key = ((cipher + this.key) * 52845 + 22719) & ushort.MaxValue;
        // return the plain character
        return plain;
    }

    public byte Encrypt(byte plain)
    {
        byte cipher = (byte)((byte)(this.key >> 8) ^ plain);
        this.key = ((cipher + this.key) * 52845 + 22719) & ushort.MaxValue;
        return cipher;
    }
    #endregion

    internal enum CipherVariant
    {
        Encrypt = 0,
        Decrypt = 1
    }
}
