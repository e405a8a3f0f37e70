/*
 * Decrypts and then inflates a stream. DecryptStream hashes the UTF-8 password with SHA-256.
 * Decrypt turns that hash and the Base64 salt into a 256-bit key via PBKDF2 (Rfc2898DeriveBytes)
 * and runs CBC decryption with a 128-bit block into a temporary stream. The result is
 * Deflate-decompressed into a temp-file-backed stream, which is rewound to zero and handed to the
 * caller, who then owns it. The intermediate decrypted stream is disposed once decompression ends.
 */
using System;
using System.IO;

static class EncryptedStreamReader
{
    public static Stream DecryptStream(Stream stream, string password, string salt, string iv, int iterations)
    {
        var key = System.Text.Encoding.UTF8.GetBytes(password);
        key = System.Security.Cryptography.SHA256.Create().ComputeHash(key);
        // FromBase64String throws FormatException if salt or iv is not valid Base64.
        var decrypted = Decrypt(stream, key, System.Convert.FromBase64String(salt), System.Convert.FromBase64String(iv), iterations);
        using (decrypted)
        {
            var result = new TempFileBackedStream(0x4000000, null);
            using (var deflate = new System.IO.Compression.DeflateStream(decrypted, System.IO.Compression.CompressionMode.Decompress))
            {
                try
                {
                    GeneralUtils.CopyStream(deflate, result);
                }
                catch
                {
                    // On a copy failure the partial output is disposed before rethrowing, so the
                    // caller never receives a half-filled stream.
                    result.Dispose();
                    throw;
                }
                // Rewound so the caller reads the inflated data from its first byte.
                result.Position = 0L;
                return result;
            }
        }
    }

    static Stream Decrypt(Stream stream, byte[] key, byte[] salt, byte[] iv, int iterations)
    {
        var output = new TempFileStream();
        using (var managed = new System.Security.Cryptography.RijndaelManaged())
        {
            managed.KeySize = 0x100;
            managed.BlockSize = 0x80;
            managed.Padding = System.Security.Cryptography.PaddingMode.ISO10126;
            var bytes = new System.Security.Cryptography.Rfc2898DeriveBytes(key, salt, iterations);
            // KeySize is in bits, so 0x100 / 8 = 32 key bytes are drawn from PBKDF2.
            managed.Key = bytes.GetBytes(managed.KeySize / 8);
            managed.IV = iv;
            managed.Mode = System.Security.Cryptography.CipherMode.CBC;
            var cryptoStream = new System.Security.Cryptography.CryptoStream(output, managed.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            GeneralUtils.CopyStream(stream, cryptoStream);
            // FlushFinalBlock decrypts the last block and removes its ISO 10126 padding; without
            // it the final plaintext bytes would never reach output.
            cryptoStream.FlushFinalBlock();
            // Rewound so the Deflate reader in DecryptStream starts at the first plaintext byte.
            output.Position = 0L;
            return output;
        }
    }
}
