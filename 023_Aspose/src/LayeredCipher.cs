/*
 * Builds a five-layer symmetric cipher from a password and salt and runs data through it in both
 * directions. The constructor draws each layer's key and then its IV from one PasswordDeriver
 * stream, so the order of layers and of draws fixes every key. ApplyLayers encrypts by passing
 * data forward through the layers while alternating encrypt and decrypt transforms, and decrypting
 * retraces those steps exactly in reverse. The static helpers pack integers in little-endian order
 * and round sizes up to multiples of four for derived classes.
 */
using System.Security.Cryptography;

internal abstract class LayeredCipher
{
    /// <summary>
    /// Holds the five layers in derivation order; ApplyLayers depends on that order and on there
    /// being exactly five, since its reverse loop starts at index 4.
    /// </summary>
    private readonly SymmetricAlgorithm[] algorithms;

    /// <summary>
    /// The salt becomes its eight little-endian bytes, so the same long always yields the same
    /// derived keys.
    /// </summary>
    public LayeredCipher(byte[] password, long salt)
        : this(password, LongToBytes(salt))
    {
    }

    public LayeredCipher(byte[] password, byte[] salt)
    {
        // Uses an iteration count of 1; the deriver is read sequentially, so each GetBytes call
        // below takes the next bytes of one stream.
        PasswordDeriver deriver = new PasswordDeriver(password, salt, 1);
        var layers              = new SymmetricAlgorithm[5];
        for (var i = 0; i < 5; i++)
        {
            CascadeCipher cipher = new(new SymmetricAlgorithm[] { new RijndaelAlgorithm() });
            // Key then IV, layer by layer: swapping these two calls or changing a layer's key size
            // shifts every later draw, and data encrypted before can no longer be decrypted.
            cipher.Key = deriver.GetBytes(cipher.KeySize / 8);
            // The IV length is the chain block size in bits divided by eight to get bytes.
            cipher.IV  = deriver.GetBytes(cipher.GetChainBlockSize() / 8);
            layers[i] = cipher;
        }

        this.algorithms = layers;
    }

    /// <summary>
    /// Rounds up to the next multiple of four; for example 9 gives (9 + 3) / 4 * 4 = 12, while 12
    /// stays 12.
    /// </summary>
    protected static int RoundUpTo4(int value) => (value + 3) / 4 * 4;

    /// <summary>
    /// Adds four bytes before rounding, so length 5 gives RoundUpTo4(9) = 12 and length 0 gives 4.
    /// </summary>
    public static int GetAlignedSize(int length) => RoundUpTo4(length + 4);

    protected static byte[] LongToBytes(long value)
    {
        var array = new byte[8];
        WriteInt64(value, array, 0);
        return array;
    }

    /// <summary>
    /// Writes the low byte first, so 0x0102 becomes 02 01 followed by six zero bytes; the buffer
    /// needs eight bytes from offset.
    /// </summary>
    protected static void WriteInt64(long value, byte[] buffer, int offset)
    {
        buffer[offset]     = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
        buffer[offset + 4] = (byte)(value >> 32);
        buffer[offset + 5] = (byte)(value >> 40);
        buffer[offset + 6] = (byte)(value >> 48);
        buffer[offset + 7] = (byte)(value >> 56);
    }

    /// <summary>
    /// Reassembles four little-endian bytes as the inverse of WriteInt32; the top byte lands in bit
    /// 31, so a top byte of 0x80 or more gives a negative int.
    /// </summary>
    protected static int ReadInt32(byte[] buffer, int offset) => buffer[offset] | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 16) | (buffer[offset + 3] << 24);

    protected static void WriteInt32(int value, byte[] buffer, int offset)
    {
        buffer[offset]     = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }

    /// <summary>
    /// Encryption walks layers 0 to 4 as encrypt, decrypt, encrypt, decrypt, encrypt; decryption
    /// walks 4 to 0 as decrypt, encrypt, decrypt, encrypt, decrypt, so each step undoes its mirror.
    /// </summary>
    protected byte[] ApplyLayers(byte[] data, bool encrypt)
    {
        if (encrypt)
        {
            foreach (SymmetricAlgorithm symmetricAlgorithm in this.algorithms)
            {
                if (encrypt)
                {
                    using (ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor())
                    {
                        data = cryptoTransform.TransformFinalBlock(data, 0, data.Length);
                    }
                }
                else
                {
                    using (ICryptoTransform cryptoTransform2 = symmetricAlgorithm.CreateDecryptor())
                    {
                        data = cryptoTransform2.TransformFinalBlock(data, 0, data.Length);
                    }
                }

                // Flipping the flag after each layer produces the alternating pattern; without it
                // every layer would run in the same direction.
                encrypt = !encrypt;
            }
        }
        else
        {
            // Starting with the flag false, layer 4 is decrypted first because it was encrypted
            // last.
            for (var i = 4; i >= 0; i--)
            {
                SymmetricAlgorithm symmetricAlgorithm2 = this.algorithms[i];
                if (encrypt)
                {
                    using (ICryptoTransform cryptoTransform3 = symmetricAlgorithm2.CreateEncryptor())
                    {
                        data = cryptoTransform3.TransformFinalBlock(data, 0, data.Length);
                    }
                }
                else
                {
                    using (ICryptoTransform cryptoTransform4 = symmetricAlgorithm2.CreateDecryptor())
                    {
                        data = cryptoTransform4.TransformFinalBlock(data, 0, data.Length);
                    }
                }

                encrypt = !encrypt;
            }
        }

        return data;
    }
}
