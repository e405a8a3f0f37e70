/*
 * Encrypts and decrypts byte arrays through five cascaded cipher stages. The keys and IVs for all
 * stages are drawn from one key-derivation stream seeded by a password and a salt. Subclasses call
 * Transform, which alternates encrypting and decrypting across the stages, and use the
 * little-endian helpers and four-byte alignment to lay out their buffers.
 */
using System.Security.Cryptography;

internal abstract class LayeredCipher
{
    private readonly SymmetricAlgorithm[] _algorithms;

    public LayeredCipher(byte[] password, long salt)
        : this(password, LongToBytes(salt))
    {
    }

    public LayeredCipher(byte[] password, byte[] salt)
    {
        FallbackDeriveBytes deriveBytes = new FallbackDeriveBytes(password, salt, 1);
        SymmetricAlgorithm[] algorithms = new SymmetricAlgorithm[5];
        for (int i = 0; i < 5; i++)
        {
            CascadeCipher cipher = new CascadeCipher(new SymmetricAlgorithm[] { new InnerBlockCipher() });
            // Key and IV bytes come from the same stream in the order key 0, IV 0, key 1, IV 1 and
            // so on. Reordering these calls or the loop changes the key of every stage.
            cipher.Key = deriveBytes.GetBytes(cipher.KeySize / 8);
            cipher.IV = deriveBytes.GetBytes(cipher.GetBlockSize() / 8);
            algorithms[i] = cipher;
        }

        _algorithms = algorithms;
    }

    protected static int AlignToFour(int value)
    {
        // Rounds up to a multiple of four: 5 gives 8, 8 stays 8, and 0 stays 0.
        return (value + 3) / 4 * 4;
    }

    public static int AlignedSizeWithHeader(int size)
    {
        // Adds four header bytes before aligning, so a size of 10 gives 16.
        return AlignToFour(size + 4);
    }

    protected static byte[] LongToBytes(long value)
    {
        byte[] bytes = new byte[8];
        WriteLong(value, bytes, 0);
        return bytes;
    }

    protected static void WriteLong(long value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
        buffer[offset + 4] = (byte)(value >> 32);
        buffer[offset + 5] = (byte)(value >> 40);
        buffer[offset + 6] = (byte)(value >> 48);
        buffer[offset + 7] = (byte)(value >> 56);
    }

    protected static int ReadInt32(byte[] buffer, int offset)
    {
        return buffer[offset] | buffer[offset + 1] << 8 | buffer[offset + 2] << 16 | buffer[offset + 3] << 24;
    }

    /// <summary>
    /// Little-endian, matching ReadInt32: 0x01020304 is stored as the bytes 04 03 02 01.
    /// </summary>
    protected static void WriteInt32(int value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }

    protected byte[] Transform(byte[] data, bool encrypt)
    {
        if (encrypt)
        {
            // Encryption runs the stages forward as encrypt, decrypt, encrypt, decrypt, encrypt.
            // Decryption walks them backward as decrypt, encrypt, decrypt, encrypt, decrypt, so
            // each stage undoes its own step in reverse order.
            foreach (SymmetricAlgorithm algorithm in _algorithms)
            {
                data = Apply(algorithm, data, encrypt);
                encrypt = !encrypt;
            }
        }
        else
        {
            for (int i = _algorithms.Length - 1; i >= 0; i--)
            {
                data = Apply(_algorithms[i], data, encrypt);
                encrypt = !encrypt;
            }
        }

        return data;
    }

    private static byte[] Apply(SymmetricAlgorithm algorithm, byte[] data, bool encrypt)
    {
        using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor())
        {
            return transform.TransformFinalBlock(data, 0, data.Length);
        }
    }
}
