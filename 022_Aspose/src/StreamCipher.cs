/*
 * Byte-wise stream cipher driven by three 32-bit keys. The keys start at fixed values, Seed mixes
 * in the encoded password, and they change after every byte, so an instance must process a
 * stream's bytes once and in order. CreateFromStream also reads a 12-byte header from the options'
 * stream, runs it through the cipher, and checks its last byte before returning.
 */
using System;
using System.IO;

internal sealed class StreamCipher {
    private readonly Crc32 crc = new Crc32();
    private readonly uint[] keys;

    private StreamCipher()
    {
        this.keys = new uint[] { 0x12345678, 0x23456789, 0x34567890 };
    }

    public static StreamCipher Create(string password)
    {
        StreamCipher cipher = new StreamCipher();
        if (password == null)
        {
            throw new KeyException(StringTable.DecodeString(2109705409));
        }
        cipher.Seed(password);
        return cipher;
    }

    public static StreamCipher CreateFromStream(string password, CipherOptions options)
    {
        Stream input = options.InputStream;
        options.Header = new byte[12];
        byte[] header = options.Header;
        StreamCipher cipher = new StreamCipher();
        if (password == null)
        {
            throw new KeyException(StringTable.DecodeString(2109705409));
        }
        cipher.Seed(password);
        CipherOptions.ReadFully(input, header);
        byte[] result = cipher.Encrypt(header, header.Length);
        // The last processed header byte must equal the top byte of options.Crc. When flag bit 3
        // (value 8) is set, bits 8 to 15 of LastModTime are also accepted; anything else throws
        // KeyException.
        if (result[11] != ((byte) (options.Crc >> 24)))
        {
            if ((options.Flags & 8) != 8)
            {
                throw new KeyException(StringTable.DecodeString(2109705451));
            }
            if (result[11] != ((byte) (options.LastModTime >> 8)))
            {
                throw new KeyException(StringTable.DecodeString(2109705451));
            }
        }
        return cipher;
    }

    /// <summary>
    /// Sets t to the third key's low 16 bits with bit 1 forced on, and returns bits 8 to 15 of t *
    /// (t ^ 1). For example, t = 258 gives 258 * 259 = 66822, then 66822 &gt;&gt; 8 = 261,
    /// truncated to 5.
    /// </summary>
    private byte GetStreamByte()
    {
        ushort value = (ushort) ((ushort) this.keys[2] | 2);
        return (byte) ((value * (value ^ 1)) >> 8);
    }

    public byte[] Encrypt(byte[] data, int length)
    {
        // Null data or a length past the end of the array throws CryptoException. Length 0 returns
        // an empty array and leaves the keys unchanged.
        if (data == null)
        {
            throw new CryptoException(StringTable.DecodeString(2109705225), new ArgumentException(StringTable.DecodeString(2109705251), StringTable.DecodeString(2109705312)));
        }
        if (length > data.Length)
        {
            throw new CryptoException(StringTable.DecodeString(2109705225), new ArgumentException(StringTable.DecodeString(2109703057), StringTable.DecodeString(2109575233)));
        }
        byte[] buffer = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byte value = (byte) (data[i] ^ this.GetStreamByte());
            // The keys advance with the output byte here, whereas Decrypt advances them with the
            // input byte.
            this.UpdateKeys(value);
            buffer[i] = value;
        }
        return buffer;
    }

    public byte[] Decrypt(byte[] data, int length)
    {
        if (data == null)
        {
            throw new CryptoException(StringTable.DecodeString(2109702930), new ArgumentException(StringTable.DecodeString(2109702916), StringTable.DecodeString(2109702984)));
        }
        if (length > data.Length)
        {
            throw new CryptoException(StringTable.DecodeString(2109702930), new ArgumentException(StringTable.DecodeString(2109703032), StringTable.DecodeString(2109575233)));
        }
        byte[] buffer = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byte value = data[i];
            buffer[i] = (byte) (data[i] ^ this.GetStreamByte());
            this.UpdateKeys(value);
        }
        return buffer;
    }

    public void Seed(string password)
    {
        byte[] buffer = ArchiveHelper.EncodeDefault(password);
        for (int i = 0; i < password.Length; i++)
        {
            this.UpdateKeys(buffer[i]);
        }
    }

    /// <summary>
    /// A CRC step mixes the byte into the first key. The second key adds the first key's low byte,
    /// then takes a multiply-and-add-one step. The third key gets a CRC step with the second key's
    /// top byte. All arithmetic wraps at 32 bits.
    /// </summary>
    private void UpdateKeys(byte value)
    {
        this.keys[0] = (uint) this.crc.UpdateCrc((int) this.keys[0], value);
        this.keys[1] = this.keys[1] + (byte) this.keys[0];
        this.keys[1] = (this.keys[1] * 134775813u) + 1u;
        this.keys[2] = (uint) this.crc.UpdateCrc((int) this.keys[2], (byte) (this.keys[1] >> 24));
    }
}
