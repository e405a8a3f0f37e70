/// <summary>
/// A byte-wise stream cipher driven by three 32-bit keys. Initialize feeds the key bytes through
/// UpdateKeys. Each data byte is XORed with a keystream byte derived from the third key, and the
/// keys then advance on the plaintext byte, so both sides must process the same bytes in the same
/// order from the same state. FromKeyAndStream decrypts a 12-byte header and checks its last byte.
/// </summary>
internal sealed class StreamCipher2
{
    private uint[] _keys;

    private Crc32Calculator2 _crc;

    public static StreamCipher2 FromKey(string key)
    {
        StreamCipher2 cipher = new StreamCipher2();
        if (key == null)
        {
            throw new tdj(ResourceStrings2.GetString(-922974264));
        }
        cipher.Initialize(key);
        return cipher;
    }

    public static StreamCipher2 FromKeyAndStream(string key, DataValue header)
    {
        System.IO.Stream fsSource = header.fdiu;
        byte[] array = header.fdit = new byte[12];
        StreamCipher2 cipher;
        if (key != null)
        {
            cipher = new StreamCipher2();
            cipher.Initialize(key);
            DataValue.fdnd(fsSource, array);
            array = cipher.Decrypt(array, array.Length);
            // The last header byte must equal the top byte of fdhy. When bit 3 of fdho is set,
            // bits 8 to 15 of fdhw are accepted instead.
            if (array[11] != (byte)(header.fdhy >> 24))
            {
                if ((header.fdho & 8) != 8)
                {
                    throw new tdj(ResourceStrings2.GetString(-922974286));
                }
                if (array[11] != (byte)(header.fdhw >> 8))
                {
                    throw new tdj(ResourceStrings2.GetString(-922974286));
                }
            }
            return cipher;
        }
        throw new tdj(ResourceStrings2.GetString(-922974264));
    }

    public byte[] Decrypt(byte[] array, int limitation)
    {
        if (array == null)
        {
            throw new qdc(ResourceStrings2.GetString(-922974320), new System.ArgumentException(ResourceStrings2.GetString(-922974358), ResourceStrings2.GetString(-922974423)));
        }
        if (limitation > array.Length)
        {
            throw new qdc(ResourceStrings2.GetString(-922974320), new System.ArgumentException(ResourceStrings2.GetString(-922974408), ResourceStrings2.GetString(-923323261)));
        }
        byte[] array2 = new byte[limitation];
        for (int i = 0; i < limitation; i++)
        {
            byte b = (byte)(array[i] ^ GetPseudoRandomByte());
            // The keys advance on the recovered plaintext, just as Encrypt advances them on its
            // input byte.
            UpdateKeys(b);
            array2[i] = b;
        }
        return array2;
    }

    public byte[] Encrypt(byte[] array, int limitation)
    {
        if (array == null)
        {
            throw new qdc(ResourceStrings2.GetString(-922969925), new System.ArgumentException(ResourceStrings2.GetString(-922969963), ResourceStrings2.GetString(-922970031)));
        }
        if (limitation > array.Length)
        {
            throw new qdc(ResourceStrings2.GetString(-922969925), new System.ArgumentException(ResourceStrings2.GetString(-922970079), ResourceStrings2.GetString(-923323261)));
        }
        byte[] array2 = new byte[limitation];
        for (int i = 0; i < limitation; i++)
        {
            byte b = array[i];
            array2[i] = (byte)(array[i] ^ GetPseudoRandomByte());
            UpdateKeys(b);
        }
        return array2;
    }

    public void Initialize(string crKey)
    {
        byte[] array = rfo.djvo(crKey);
        // The loop runs crKey.Length times, so it relies on djvo returning at least one byte per
        // character.
        for (int i = 0; i < crKey.Length; i++)
        {
            UpdateKeys(array[i]);
        }
    }

    private void UpdateKeys(byte bIn)
    {
        // Keys 0 and 2 advance through the CRC update. Key 1 adds the low byte of key 0 and then
        // takes a linear congruential step, wrapping modulo 2^32.
        _keys[0] = (uint)_crc.UpdateHash((int)_keys[0], bIn);
        _keys[1] = _keys[1] + (byte)_keys[0];
        _keys[1] = _keys[1] * 134775813 + 1;
        _keys[2] = (uint)_crc.UpdateHash((int)_keys[2], (byte)(_keys[1] >> 24));
    }

    private byte GetPseudoRandomByte()
    {
        // Only the low 16 bits of key 2 are used, with bit 1 forced on; bits 8 to 15 of num * (num
        // ^ 1) form the keystream byte.
        ushort num = (ushort)(_keys[2] | 2u);
        return (byte)((uint)(num * (num ^ 1)) >> 8);
    }
}
