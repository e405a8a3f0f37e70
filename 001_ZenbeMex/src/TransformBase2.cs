/*
 * Base for block codecs that check their cipher settings and key at construction and keep both for
 * subclasses. As written, Transform throws NotSupportedException and Describe returns null.
 */
using System;
#pragma warning disable 1591
internal abstract class TransformBase2 : IBlockCodec2
{
    protected readonly CipherSettings source;
    protected readonly AsymmetricKey settings;

    protected TransformBase2(CipherSettings cipherSettings, AsymmetricKey key)
    {
        if (cipherSettings == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246219764));
        }
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246219745));
        }
        // A key whose HasPrivateKey returns false is refused with an ArgumentException before
        // either field is assigned.
        if (!key.HasPrivateKey())
        {
            throw new ArgumentException(StringTable.Get(1246218814), StringTable.Get(1246219742));
        }
        source = cipherSettings;
        settings = key;
    }

    public virtual byte[] Transform(BlockHeader header, byte[] data)
    {
        throw new NotSupportedException();
    }

    public virtual IStreamSource2 Describe(BlockHeader header)
    {
        return null;
    }
}
