/*
 * Runs data through five substitution-cipher layers. Each layer gets its own key and IV from one
 * shared derive-bytes stream, and Transform applies the layers in a fixed alternating order. Small
 * helpers round lengths to 4-byte multiples and read or write little-endian integers.
 */
using System.Security.Cryptography;

internal abstract class LayeredCipher
{
    private readonly SymmetricAlgorithm[] algorithms;

    public LayeredCipher(byte[] password, byte[] salt)
    {
        // The one instance is read in sequence, so each layer's key and IV follow the previous
        // layer's bytes; reordering these calls changes every key.
        FallbackDeriveBytes deriveBytes = new FallbackDeriveBytes(password, salt, 1);
        SymmetricAlgorithm[] layers = new SymmetricAlgorithm[5];
        for (int i = 0; i < 5; i++)
        {
            ChainedSymmetricAlgorithm algorithm = new ChainedSymmetricAlgorithm(new SymmetricAlgorithm[] { new SubstitutionCipher() });
            algorithm.Key = deriveBytes.GetBytes(algorithm.KeySize / 8);
            algorithm.IV = deriveBytes.GetBytes(algorithm.GetIVSizeInBits() / 8);
            layers[i] = algorithm;
        }
        algorithms = layers;
    }

    protected static int RoundUpTo4(int value)
    {
        // Integer division drops the remainder; 5 becomes 8, and 8 stays 8.
        return (value + 3) / 4 * 4;
    }

    public static int PaddedLength(int length)
    {
        // Adds four bytes, then rounds up; a length of 5 gives RoundUpTo4(9) = 12.
        return RoundUpTo4(length + 4);
    }

    protected static byte[] LongToBytes(long value)
    {
        byte[] bytes = new byte[8];
        WriteInt64(value, bytes, 0);
        return bytes;
    }

    protected static void WriteInt64(long value, byte[] buffer, int offset)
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
        // Little-endian: byte 0 is the low byte. This matches WriteInt32, so a write followed by a
        // read returns the same int.
        return buffer[offset] | buffer[offset + 1] << 8 | buffer[offset + 2] << 16 | buffer[offset + 3] << 24;
    }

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
            // Layers run from first to last and switch between encrypting and decrypting: encrypt,
            // decrypt, encrypt, decrypt, encrypt.
            foreach (SymmetricAlgorithm algorithm in algorithms)
            {
                using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor())
                {
                    data = transform.TransformFinalBlock(data, 0, data.Length);
                }
                encrypt = !encrypt;
            }
        }
        else
        {
            // Undoes the forward pass by running the layers from last to first with each step
            // inverted: layer 4 decrypts, layer 3 encrypts, and so on down to layer 0, which
            // decrypts.
            for (int i = algorithms.Length - 1; i >= 0; i--)
            {
                SymmetricAlgorithm algorithm = algorithms[i];
                using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor())
                {
                    data = transform.TransformFinalBlock(data, 0, data.Length);
                }
                encrypt = !encrypt;
            }
        }
        return data;
    }
}
