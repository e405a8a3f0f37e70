/*
 * Holds a raw key or a wrapped key as private byte arrays, created through two factories or the
 * empty constructor. Each factory stores the result of ArrayComparer.Copy on its checked input,
 * and each getter returns the same for its field.
 */
using System;

internal sealed class SymmetricKey : BinaryItemBase
{
    private byte[] key;
    private byte[] wrappedKey;

    //----------------------------------------------------------------------

    public SymmetricKey()
    {
    }

    //----------------------------------------------------------------------

    public static SymmetricKey FromWrappedKey(byte[] wrappedKey)
    {
        if (wrappedKey == null)
            throw new ArgumentNullException(StringTable.GetString(1246152108));

        return new SymmetricKey { wrappedKey = ArrayComparer.Copy(wrappedKey) };
    }

    public static SymmetricKey FromRawKey(byte[] key)
    {
        if (key == null)
            throw new ArgumentNullException(StringTable.GetString(1246152089));

        // A raw key must be exactly 32 bytes; the wrapped-key factory checks only for null.
        if (key.Length != 32)
            throw new ArgumentException(StringTable.GetString(1246152086), StringTable.GetString(1246152061));

        return new SymmetricKey { key = ArrayComparer.Copy(key) };
    }

    //----------------------------------------------------------------------

    public byte[] GetKey()
    {
        return ArrayComparer.Copy(this.key);
    }

    public void Wipe()
    {
        // Only the raw key is passed to ArrayComparer.Fill with zero; the wrapped key is not
        // touched.
        ArrayComparer.Fill(this.key, (byte)0);
    }

    public byte[] GetWrappedKey()
    {
        return ArrayComparer.Copy(this.wrappedKey);
    }
}
