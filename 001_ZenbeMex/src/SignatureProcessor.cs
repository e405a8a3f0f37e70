/*
 * Holds two keys: one produces a result from data and the other checks a hash against data, both
 * through ubj.ejiz. Configure must set the matching key before Transform or TransformWithKey is
 * called; otherwise the field is still null when it is passed on.
 */
using System;

internal sealed class SignatureProcessor : IEncryptor
{
    private EncryptedDocument2 hashKey;
    private ValueRecord3 verificationKey;

    public SignatureProcessor()
    {
    }

    /// <summary>
    /// Sets a key to use.
    /// </summary>
    /// <param name="forHash">A value indicating whether the key is intended for hash.</param>
    /// <param name="key">A key.</param>
    public void Configure(bool forHash, ICipherParameters key)
    {
        if (forHash)
        {
            // The cast throws InvalidCastException if the key is not the type expected for its
            // slot.
            hashKey = (EncryptedDocument2)key;
        }
        else
        {
            verificationKey = (ValueRecord3)key;
        }
    }

    public byte[] Transform(byte[] data)
    {
        try
        {
            return ubj.ejiz(hashKey, data).GetBytes();
        }
        catch (System.IO.IOException ex)
        {
            throw new Exception(StringTable2.Lookup(-2077784954) + ex.Message);
        }
    }

    public bool TransformWithKey(byte[] hash, byte[] data)
    {
        try
        {
            return ubj.ejiz(verificationKey, EncryptedKeyInfo.eqxq((object)data), hash);
        }
        catch (System.IO.InvalidDataException ex)
        {
            // InvalidDataException does not derive from IOException, so it needs its own catch.
            // Only the message text is carried into the new exception.
            throw new Exception(StringTable2.Lookup(-2077811896) + ex.Message);
        }
        catch (System.IO.IOException ex)
        {
            throw new Exception(StringTable2.Lookup(-2077811896) + ex.Message);
        }
    }
}
