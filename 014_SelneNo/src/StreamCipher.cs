/// <summary>
/// Encrypts and decrypts ZIP entry data with a byte-wise stream cipher whose three 32-bit keys
/// change with every plaintext byte. A cipher is first keyed by Absorb with the password.
/// CreateFromStreamHeader also decrypts the entry's 12-byte header and checks its last byte,
/// leaving the keys positioned for the data that follows. Because the key state depends on every
/// earlier byte, Encrypt and Decrypt calls must follow the stream order, and one instance cannot
/// serve both directions at once.
/// </summary>
internal sealed class StreamCipher {
    private uint[] keys = new uint[]{305419896u, 591751049u, 878082192u};
    private Crc32Calculator crc = new Crc32Calculator();

    private StreamCipher() {
    }

    public static StreamCipher CreateFromKey(string password) {
        StreamCipher cipher = new StreamCipher();
        if(password == null) {
            throw new ArgumentKeyException(StringTable.GetString(1523547075));
        } else {
            cipher.Absorb(password);
            return cipher;
        }
    }

    public static StreamCipher CreateFromStreamHeader(string password, ZipEntry entry) {
        System.IO.Stream input = entry.InputStream;
        entry.EncryptionHeader = new byte[12];
        byte[] header = entry.EncryptionHeader;
        StreamCipher cipher = new StreamCipher();
        if(password == null) {
            throw new ArgumentKeyException(StringTable.GetString(1523547075));
        }

        cipher.Absorb(password);
        // The header is read straight from the entry's input stream, so that stream must be
        // positioned at the header.
        ZipEntry.ReadFully(input, header);
        byte[] decrypted = cipher.Decrypt(header, header.Length);
        // The last decrypted header byte must equal the top byte of the entry's CRC. When flag bit
        // value 8 is set, a match with bits 8 to 15 of LastModifiedTime is accepted instead.
        if(decrypted[11] != (byte)(entry.Crc >> 24)) {
            if((entry.Flags & 8) != 8) {
                throw new ArgumentKeyException(StringTable.GetString(1523547049));
            } else if(decrypted[11] != (byte)(entry.LastModifiedTime >> 8)) {
                throw new ArgumentKeyException(StringTable.GetString(1523547049));
            }
        }

        return cipher;
    }

    /// <summary>
    /// Takes the low 16 bits of keys[2] with bit value 2 set as t, then computes t times (t xor 1),
    /// keeps 16 bits and shifts right by 8. Example: low bits 0x0100 give t = 0x0102; 0x0102 times
    /// 0x0103 is 0x10506, kept as 0x0506, so the key byte is 0x05.
    /// </summary>
    private byte NextKeyByte() {
        ushort temp = (ushort)((ushort)keys[2] | 2);
        return (byte)((int)((ushort)(temp * (temp ^ 1))) >> 8);
    }

    /// <summary>
    /// Only the first length bytes are processed, and a length above data.Length throws.
    /// </summary>
    public byte[] Decrypt(byte[] data, int length) {
        if(data == null) {
            throw new ImageProcessingException(StringTable.GetString(1523547019), (System.Exception)new System.ArgumentException(StringTable.GetString(1523546721), StringTable.GetString(1523546656)));
        } else if(length > data.Length) {
            throw new ImageProcessingException(StringTable.GetString(1523547019), (System.Exception)new System.ArgumentException(StringTable.GetString(1523546643), StringTable.GetString(1522895048)));
        }

        byte[] result = new byte[length];

        for(int index = 0; index < length; index++) {
            byte plain = (byte)(data[index] ^ this.NextKeyByte());
            // The recovered plaintext is fed to UpdateKeys, matching Encrypt, which feeds the
            // original byte, so both directions advance the keys identically.
            this.UpdateKeys(plain);
            result[index] = plain;
        }

        return result;
    }

    public byte[] Encrypt(byte[] data, int length) {
        if(data == null) {
            throw new ImageProcessingException(StringTable.GetString(1523546774), (System.Exception)new System.ArgumentException(StringTable.GetString(1523546764), StringTable.GetString(1523545416)));
        } else if(length > data.Length) {
            throw new ImageProcessingException(StringTable.GetString(1523546774), (System.Exception)new System.ArgumentException(StringTable.GetString(1523545400), StringTable.GetString(1522895048)));
        }

        byte[] result = new byte[length];

        for(int index = 0; index < length; index++) {
            byte plain = data[index];
            result[index] = (byte)(data[index] ^ this.NextKeyByte());
            this.UpdateKeys(plain);
        }

        return result;
    }

    public void Absorb(string password) {
        byte[] bytes = TextEncoder.GetBytes(password);
        // The loop runs password.Length times over the encoded bytes.
        for(int index = 0; index < password.Length; index++) {
            this.UpdateKeys(bytes[index]);
        }
    }

    /// <summary>
    /// keys[0] and keys[2] pass through the CRC updater. keys[1] adds the low byte of keys[0], then
    /// is multiplied by 134775813 and has 1 added, wrapping modulo 2^32. keys[2] then takes in the
    /// top byte of keys[1].
    /// </summary>
    private void UpdateKeys(byte value) {
        keys[0] = (uint)this.crc.UpdateCrc((int)keys[0], value);
        keys[1] = keys[1] + (byte)keys[0];
        keys[1] = keys[1] * 134775813u + 1u;
        keys[2] = (uint)this.crc.UpdateCrc((int)keys[2], (byte)(keys[1] >> 24));
    }
}
