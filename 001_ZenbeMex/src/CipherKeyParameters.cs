/*
 * Holds cipher key material. Key, IV and salt pass through ByteArrayHelper.Clone on construction
 * and again in each getter. Create accepts only key sizes 8, 16, 24 or 32 and marks the instance
 * as sized. CreateUnsized stores -1 and marks it as unsized. A null IV or salt becomes an empty
 * array, while a null key throws.
 */
using System;

internal sealed class CipherKeyParameters : CipherParameters3
{
    private readonly byte[] key;
    private readonly byte[] iv;
    private readonly bool isKeySized;
    private readonly int keySize;
    private readonly byte[] salt;

    private CipherKeyParameters(byte[] key, byte[] iv, byte[] salt, int keySize, bool isKeySized)
    {
        if (key == null)
        {
            // The key is the only required input, and this check runs before any field is set.
            throw new ArgumentException(StringTable2.Lookup(-2077759507));
        }
        this.key = ByteArrayHelper.Clone(key);
        if (salt == null)
        {
            this.salt = new byte[0];
        }
        else
        {
            this.salt = ByteArrayHelper.Clone(salt);
        }
        this.keySize = keySize;
        if (iv == null)
        {
            this.iv = new byte[0];
        }
        else
        {
            this.iv = ByteArrayHelper.Clone(iv);
        }
        this.isKeySized = isKeySized;
    }

    /// <summary>
    /// Sentinel size stored by CreateUnsized; callers should test IsKeySized rather than this
    /// value.
    /// </summary>
    private static readonly int UnsizedKeySize = -1;

    public static CipherKeyParameters Create(byte[] key, byte[] iv, byte[] salt, int keySize)
    {
        switch (keySize)
        {
            case 8:
            case 16:
            case 24:
            case 32:
                return new CipherKeyParameters(key, iv, salt, keySize, true);
            // Any other size, for example 12, throws before a constructor runs.
            default:
                throw new ArgumentException(StringTable2.Lookup(-2077759941));
        }
    }

    public static CipherKeyParameters CreateUnsized(byte[] key, byte[] iv, byte[] salt)
    {
        return new CipherKeyParameters(key, iv, salt, UnsizedKeySize, false);
    }

    public byte[] GetKey()
    {
        return ByteArrayHelper.Clone(this.key);
    }

    public byte[] GetIv()
    {
        return ByteArrayHelper.Clone(this.iv);
    }

    public bool IsKeySized()
    {
        return this.isKeySized;
    }

    public int GetKeySize()
    {
        return this.keySize;
    }

    public byte[] GetSalt()
    {
        return ByteArrayHelper.Clone(this.salt);
    }
}
