/*
 * Key holder built through two factories: FromPublicKey sets only the public key, and
 * FromPrivateKey only the private key, leaving the other field null. Inputs and results pass
 * through ByteArrayHelper.Clone, and WipePrivateKey fills the stored private key with 0 through
 * ByteArrayHelper.Fill.
 */
using System;

internal sealed class KeyMaterial3 : ICipherParameters
{
    private byte[] privateKey;
    private byte[] publicKey;

    public KeyMaterial3()
    {
    }

    public static KeyMaterial3 FromPublicKey(byte[] key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077758217));
        }
        return new KeyMaterial3 { publicKey = ByteArrayHelper.Clone(key) };
    }

    public static KeyMaterial3 FromPrivateKey(byte[] key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077758228));
        }
        // A 31- or 33-byte key throws ArgumentException before any instance is created.
        if (key.Length != 32)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077757671), StringTable2.Lookup(-2077757696));
        }
        return new KeyMaterial3 { privateKey = ByteArrayHelper.Clone(key) };
    }

    public byte[] GetPrivateKeyCopy()
    {
        return ByteArrayHelper.Clone(privateKey);
    }

    public void WipePrivateKey()
    {
        ByteArrayHelper.Fill(privateKey, 0);
    }

    public byte[] GetPublicKeyCopy()
    {
        return ByteArrayHelper.Clone(publicKey);
    }
}
