/*
 * Decrypts byte or text input according to a mode name taken from the options, with one mode name
 * for data and another for text. DecryptWithMode looks the name up in the options' mode map and
 * then either returns the input unchanged, passes it to the base decryptor, or runs AES-CBC here.
 * The CBC path reads the first 16 bytes as the IV and derives the key from start and length. It
 * then decrypts the rest with no built-in padding and strips the padding by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

internal class AesCbcDecryptor : DecryptorBase
{
    internal AesCbcDecryptor(CryptoContext context, CryptoSettings settings, string name) : base(context, settings, name)
    {
    }

    internal override byte[] Decrypt(byte[] data, long start, long length)
    {
        return DecryptWithMode(data, start, length, GetOptions().GetDataMode());
    }

    internal override byte[] Decrypt(string text, long start, long length)
    {
        byte[] buf = TextEncoder.ToBytes(text);
        // Text is converted to bytes first and uses the text mode name, not the data mode name.
        return DecryptWithMode(buf, start, length, GetOptions().GetTextMode());
    }

    protected static Aes CreateAes(byte[] key, byte[] iv, CipherMode mode, PaddingMode padding)
    {
        Aes aes = Aes.Create();
        aes.Mode = mode;
        aes.Padding = padding;
        aes.IV = iv;
        aes.Key = key;
        return aes;
    }

    protected override byte[] ProcessBuffer(byte[] buffer)
    {
        byte[] data = base.ProcessBuffer(buffer);
        if (GetOptions().HasTrailer() == false)
        {
            data = data.Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).ToArray();
        }
        return data;
    }

    protected virtual byte[] DecryptWithMode(byte[] data, long start, long length, string modeName)
    {
        // One fixed mode name returns the input without consulting the map. Any other name must be
        // a key in the mode map, or an InvalidOperationException is thrown.
        if (string.Equals(modeName, StringTable.GetString(1247091687)))
        {
            return data;
        }
        if (!GetOptions().GetModes().ContainsKey(modeName))
        {
            throw new InvalidOperationException(StringTable.GetString(1246907788));
        }

        EncryptionMode mode = GetOptions().GetModes()[modeName];
        if (mode == EncryptionMode.None)
        {
            return data;
        }

        if (mode == EncryptionMode.Standard)
        {
            return base.Decrypt(data, start, length);
        }

        return DecryptCbc(data, start, length);
    }

    protected virtual byte[] DecryptCbc(byte[] data, long start, long length)
    {
        if (data.Length < 16)
        {
            // Return an empty array if the source array is shorter than the AES block size.
            return new byte[0];
        }

        using (MemoryStream ms = new MemoryStream(data))
        {
            byte[] iv = new byte[16];
            byte[] key = DeriveKey(start, length, true);
            // Reading the IV advances the stream, so only the bytes after it are decrypted. For 48
            // input bytes, 16 become the IV and 32 are decrypted.
            ms.Read(iv, 0, 16);
            // PaddingMode.None keeps every decrypted byte, which leaves padding removal to
            // RemovePadding.
            return RemovePadding(DecryptStream(ms, key, iv, CipherMode.CBC, PaddingMode.None));
        }
    }

    protected byte[] DecryptBuffer(byte[] data, byte[] key, byte[] iv, CipherMode mode, PaddingMode padding)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            return DecryptStream(ms, key, iv, mode, padding);
        }
    }

    protected byte[] DecryptStream(Stream stream, byte[] key, byte[] iv, CipherMode mode, PaddingMode padding)
    {
        using (Aes aes = CreateAes(key, iv, mode, padding))
        {
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                using (CryptoStream cs = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
                {
                    // The output buffer is sized to the bytes still unread in the source stream
                    // after the IV.
                    byte[] resp = new byte[stream.Length - stream.Position];
                    StreamHelper2.ReadBlock(cs, resp, 0, resp.Length);
                    return resp;
                }
            }
        }
    }

    private static byte[] RemovePadding(byte[] data)
    {
        if (data.Length == 0)
        {
            return data;
        }

        // The last byte is taken as the pad count. With 32 bytes ending in 0x04 the result is the
        // first 28 bytes. A count above 16 returns the data unchanged, and a count of 0 removes
        // nothing.
        var count = data[data.Length - 1];

        if (count > 16)
        {
            return data;
        }

        return data.Take(data.Length - count).ToArray();
    }
}
