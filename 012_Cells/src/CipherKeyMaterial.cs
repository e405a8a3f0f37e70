/*
 * Keeps a key, an IV, a salt and a size value, all checked once in the constructor. Each array
 * goes through ByteUtil.mhb when it is stored, and the IV and salt go through it again when read
 * back, while GetKey returns the stored key array as it is.
 */
using System;

internal sealed class CipherKeyMaterial : BinaryBase
{
    private byte[] key;
    private byte[] iv;
    private byte[] salt;
    private int keySize;

    /// <summary>
    /// The key is required, and a null IV or salt becomes an empty array. The size is checked last,
    /// after the arrays are stored, and only 8, 16, 24 or 32 is accepted.
    /// </summary>
    public CipherKeyMaterial(byte[] key, byte[] iv, byte[] salt, int keySize)
    {
        if (key == null)
        {
            throw new ArgumentException(StringPool.Lookup(-188368191));
        }
        this.key = ByteUtil.mhb(key);
        if (iv == null)
        {
            this.iv = new byte[0];
        }
        else
        {
            this.iv = ByteUtil.mhb(iv);
        }
        if (salt == null)
        {
            this.salt = new byte[0];
        }
        else
        {
            this.salt = ByteUtil.mhb(salt);
        }
        switch (keySize)
        {
            case 8:
            case 16:
            case 24:
            case 32:
                this.keySize = keySize;
                return;
        }
        throw new ArgumentException(StringPool.Lookup(-188368213));
    }

    public byte[] GetKey()
    {
        return key;
    }

    public byte[] GetSaltCopy()
    {
        return ByteUtil.mhb(salt);
    }

    public byte[] GetIvCopy()
    {
        return ByteUtil.mhb(iv);
    }

    public byte[] GetSaltBytes()
    {
        return ByteUtil.mhb(salt);
    }

    public int GetKeySizeBits()
    {
        return keySize;
    }
}
