/// <summary>
/// Implements a stream cipher over three 32-bit keys, which are seeded from a password and then
/// advanced by every plaintext byte. Each byte is XORed with a key byte derived from the third key,
/// and UpdateKeys mixes the plaintext into all three keys. Encryption and decryption therefore stay
/// in step only when they process the same bytes in the same order. FromHeader checks the password
/// by decrypting an entry's 12-byte header.
/// </summary>
internal sealed class PasswordCipher {
    private uint[] Keys;
    private CipherTable Table;
    public static PasswordCipher FromPassword(string password) {
        PasswordCipher cipher = new PasswordCipher();
        if (password == null) {
            throw new InvalidKeyException(StringDecoder.DecodeString(313138989));
        }
        cipher.Seed(password);
        return cipher;
    }
    public static PasswordCipher FromHeader(string password, ArchiveEntry entry) {
        System.IO.Stream stream = entry.DataStream;
        entry.EncryptionHeader = new byte[12];
        byte[] header = entry.EncryptionHeader;
        PasswordCipher cipher = new PasswordCipher();
        if (password == null) {
            throw new InvalidKeyException(StringDecoder.DecodeString(313138989));
        }
        cipher.Seed(password);
        ArchiveEntry.ReadFully(stream, header);
        byte[] decrypted = cipher.Decrypt(header, header.Length);
        // The last decrypted header byte must equal the top byte of entry.Crc. When bit value 8 of
        // Flags is set, bits 8 to 15 of LastModifiedTime are accepted instead; any other mismatch
        // rejects the password.
        if (decrypted[11] != (byte)(entry.Crc >> 24)) {
            if ((entry.Flags & 8) != 8) {
                throw new InvalidKeyException(StringDecoder.DecodeString(313138887));
            }
            if (decrypted[11] != (byte)(entry.LastModifiedTime >> 8)) {
                throw new InvalidKeyException(StringDecoder.DecodeString(313138887));
            }
        }
        return cipher;
    }
    private byte NextKeyByte() {
        ushort temp = (ushort)((ushort)Keys[2] | 2);
        // With the low 16 bits of Keys[2] at zero, temp is 2, 2 * 3 = 6, and 6 >> 8 gives key byte
        // 0.
        return (byte)(temp * (temp ^ 1) >> 8);
    }
    public byte[] Decrypt(byte[] data, int length) {
        if (data == null) {
            throw new ArgumentFailureException(StringDecoder.DecodeString(313138917), new System.ArgumentException(StringDecoder.DecodeString(313138831), StringDecoder.DecodeString(313138764)));
        }
        if (length > data.Length) {
            throw new ArgumentFailureException(StringDecoder.DecodeString(313138917), new System.ArgumentException(StringDecoder.DecodeString(313138781), StringDecoder.DecodeString(312530919)));
        }
        byte[] result = new byte[length];
        int i = 0;
        while (i < length) {
            // The key byte is taken before UpdateKeys, and the keys advance with the recovered
            // plaintext, matching Encrypt, which advances them with its input byte.
            byte plain = (byte)(data[i] ^ NextKeyByte());
            UpdateKeys(plain);
            result[i] = plain;
            i++;
        }
        return result;
    }
    public byte[] Encrypt(byte[] data, int length) {
        if (data == null) {
            throw new ArgumentFailureException(StringDecoder.DecodeString(313139678), new System.ArgumentException(StringDecoder.DecodeString(313139688), StringDecoder.DecodeString(313139620)));
        }
        if (length > data.Length) {
            throw new ArgumentFailureException(StringDecoder.DecodeString(313139678), new System.ArgumentException(StringDecoder.DecodeString(313139636), StringDecoder.DecodeString(312530919)));
        }
        byte[] result = new byte[length];
        int i = 0;
        while (i < length) {
            byte plain = data[i];
            result[i] = (byte)(data[i] ^ NextKeyByte());
            UpdateKeys(plain);
            i++;
        }
        return result;
    }
    public void Seed(string password) {
        byte[] bytes = TextEncoder.GetBytes(password);
        int i = 0;
        while (i < password.Length) {
            UpdateKeys(bytes[i]);
            i++;
        }
    }
    private void UpdateKeys(byte value) {
        Keys[0] = (uint)Table.Update((int)Keys[0], value);
        // Only the low byte of the updated Keys[0] feeds Keys[1], and only the top byte of Keys[1]
        // feeds Keys[2].
        Keys[1] = Keys[1] + (byte)Keys[0];
        Keys[1] = Keys[1] * 134775813u + 1u;
        Keys[2] = (uint)Table.Update((int)Keys[2], (byte)(Keys[1] >> 24));
    }
}
