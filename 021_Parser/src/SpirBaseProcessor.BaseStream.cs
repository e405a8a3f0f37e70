using System;
using System.Security.Cryptography;

/// <summary>
/// A base class for block encryption by a chain of symmetric algorithms.
/// </summary>
internal abstract class CipherChain
{
    /// <summary>
    /// The list with symmetric encyption algorithms.
    /// This general / hash encryption algorithm uses these algorithms sequentially
    /// to encrypt / decrypt data via block.
    /// </summary>
    private readonly SymmetricAlgorithm[] encryptionStep;

    /// <summary>
    /// Initializes a new encryption chain.
    /// </summary>
    /// <param name="key">A key for the encryption.</param>
    /// <param name="salt">A salt for the encryption.</param>
    public CipherChain(byte[] key, byte[] salt)
    {
        // One derived byte stream feeds all five steps in turn, so each step gets different key
        // and IV bytes; the order of GetBytes calls fixes which bytes each step receives.
        var intr = new FallbackPbkdf2Bytes(key, salt, 1);
        var steps = new SymmetricAlgorithm[5];
        for (int i = 0; i < 5; i++)
        {
            var alg = new CascadeSymmetricAlgorithm(new SymmetricAlgorithm[] { new AesLikeAlgorithm() });
            // KeySize and the block size are in bits, so they are divided by 8 to get byte counts.
            alg.Key = intr.GetBytes(alg.KeySize / 8);
            alg.IV = intr.GetBytes(alg.GetChainBlockSize() / 8);
            steps[i] = alg;
        }
        this.encryptionStep = steps;
    }

    /// <summary>
    /// Gets a real size of the specified block by the 4-byte alignment.
    /// </summary>
    /// <param name="size">A minimum size of the block.</param>
    /// <returns>A real size of the block.</returns>
    protected static int AlignTo4(int size)
    {
        // Rounds up to a multiple of 4, e.g. 5 gives 8 and 8 stays 8.
        return ((size + 3) / 4) * 4;
    }

    /// <summary>
    /// Gets a real size of the specified block with a 4-byte header by the 4-byte alignment.
    /// </summary>
    /// <param name="size">A minimum size of the block.</param>
    /// <returns>A real size of the block.</returns>
    public static int PaddedSize(int size)
    {
        // Adds room for the 4-byte header before aligning, e.g. 5 gives AlignTo4(9) = 12.
        return AlignTo4(size + 4);
    }

    /// <summary>
    /// Writes 64-bit <paramref name="value" /> to a new byte[].
    /// </summary>
    /// <param name="value">A value.</param>
    /// <returns>The specified <paramref name="value" /> in the byte[] format.</returns>
    protected static byte[] LongToBytes(Int64 value)
    {
        var buffer = new byte[8];
        CipherChain.WriteInt64(value, buffer, 0);
        return buffer;
    }

    /// <summary>
    /// Writes 64-bit <paramref name="value" /> to the specified <paramref name="buffer" />
    /// in the little-endian format.
    /// </summary>
    /// <param name="value">A value.</param>
    /// <param name="buffer">A buffer, to which the value will be written.</param>
    /// <param name="start">The position at which the value will be written.</param>
    protected static void WriteInt64(Int64 value, byte[] buffer, int start)
    {
        buffer[start] = (byte)(value & 0x00000000000000FF);
        buffer[start + 1] = (byte)((value & 0x000000000000FF00) >> 8);
        buffer[start + 2] = (byte)((value & 0x0000000000FF0000) >> 16);
        buffer[start + 3] = (byte)((value & 0x00000000FF000000) >> 24);
        buffer[start + 4] = (byte)((value & 0x000000FF00000000) >> 32);
        buffer[start + 5] = (byte)((value & 0x0000FF0000000000) >> 40);
        buffer[start + 6] = (byte)((value & 0x00FF000000000000) >> 48);
        // The top byte needs no mask because the cast to byte keeps only the low 8 bits after the
        // shift.
        buffer[start + 7] = (byte)(value >> 56);
    }

    /// <summary>
    /// Writes 32-bit <paramref name="value" /> to the specified <paramref name="buffer" />
    /// in the little-endian format.
    /// </summary>
    /// <param name="value">A value.</param>
    /// <param name="buffer">A buffer, to which the value will be written.</param>
    /// <param name="start">The position at which the value will be written.</param>
    protected static void WriteInt32(Int32 value, byte[] buffer, int start)
    {
        buffer[start] = (byte)(value & 0x000000FF);
        buffer[start + 1] = (byte)((value & 0x0000FF00) >> 8);
        buffer[start + 2] = (byte)((value & 0x00FF0000) >> 16);
        buffer[start + 3] = (byte)((value & 0xFF000000) >> 24);
    }

    /// <summary>
    /// Reads a 32-bit value in the little-endian format from the <paramref name="buffer" />.
    /// </summary>
    /// <param name="buffer">A buffer, from which the value will be read.</param>
    /// <param name="start">The position at which the value starts.</param>
    /// <returns>The value read.</returns>
    protected static Int32 ReadInt32(byte[] buffer, int start)
    {
        // The last byte shifted by 24 fills the sign bit, so values with the high bit set read
        // back negative, matching WriteInt32.
        return (
            buffer[start] |
            (buffer[start + 1] << 8) |
            (buffer[start + 2] << 16) |
            (buffer[start + 3] << 24)
        );
    }

    /// <summary>
    /// Encrypts / decrypts the <paramref name="input" /> in the encrypt-type-specific way.
    /// </summary>
    /// <param name="input">The input data.</param>
    /// <param name="before">If it's true then the data will be encrypted.</param>
    /// <returns>The encrypted / decrypted input data.</returns>
    protected byte[] Transform(byte[] input, bool before)
    {
        // Encryption alternates encrypt and decrypt across steps 0 to 4: E, D, E, D, E.
        if (before)
        {
            foreach (var alg in this.encryptionStep)
            {
                if (before)
                {
                    using (var ss = alg.CreateEncryptor())
                        input = ss.TransformFinalBlock(input, 0, input.Length);
                }
                else
                {
                    using (var ss = alg.CreateDecryptor())
                        input = ss.TransformFinalBlock(input, 0, input.Length);
                }
                before = !before;
            }

        }
        else
        {
            // Decryption walks the steps backwards, starting with decrypt at step 4, so each step
            // undoes the matching step of the encryption pass: D, E, D, E, D.
            for (int i = 4; i >= 0; i--)
            {
                var alg = this.encryptionStep[i];
                if (before)
                {
                    using (var ss = alg.CreateEncryptor())
                        input = ss.TransformFinalBlock(input, 0, input.Length);
                }
                else
                {
                    using (var ss = alg.CreateDecryptor())
                        input = ss.TransformFinalBlock(input, 0, input.Length);
                }
                before = !before;
            }
        }

        return input;
    }
}
