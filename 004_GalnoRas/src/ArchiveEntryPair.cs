/*
 * Pairs a key bundle with a private key holder and returns either one on request. The bundle's
 * agrd value serves as the pair's key id.
 */
using System;

internal sealed class ArchiveEntryPair
{
    public ArchiveEntryPair(CipherMode2 cipherMode, FlagHolder keyFlags, FlagHolder privateKeyFlags, DateTime creationTime)
    {
        keyBundle = new KeyBundle(cipherMode, keyFlags, creationTime);
        // The bundle must be built first, because the private key holder is created with the
        // bundle's agrd value, which ties both to the same id.
        privateKeyHolder = new PrivateKeyHolder(privateKeyFlags, keyBundle.agrd());
    }

    public ArchiveEntryPair(KeyBundle keyBundle, PrivateKeyHolder privateKeyHolder)
    {
        this.keyBundle = keyBundle;
        this.privateKeyHolder = privateKeyHolder;
    }

    public long GetKeyId()
    {
        return this.keyBundle.agrd();
    }

    public KeyBundle GetKeyBundle()
    {
        return this.keyBundle;
    }

    public PrivateKeyHolder GetPrivateKeyHolder()
    {
        return this.privateKeyHolder;
    }

    #region Fields and properties

    private readonly KeyBundle keyBundle;
    private readonly PrivateKeyHolder privateKeyHolder;
    #endregion
}
