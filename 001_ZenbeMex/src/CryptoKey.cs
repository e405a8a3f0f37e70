/*
 * Keeps a salt derived from a document hash, a key object and a validity flag; every accessor
 * reads or writes under the same lock on the instance.
 */
using System;
internal sealed class CryptoKey : IEncryptionKey
{
    internal CryptoKey(byte[] sourceDocumentHash, bjt previousVersionFileSignature)
    {
        // A null hash or one over 32 bytes throws. An empty hash or a null key is accepted but
        // leaves the instance invalid from the start.
        if (sourceDocumentHash is null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077845819));
        if (sourceDocumentHash.Length > 32)
            throw new ArgumentException(StringTable2.Lookup(-2077845774), StringTable2.Lookup(-2077849323));

        salt = ByteArrayHelper.achy(sourceDocumentHash);
        key = previousVersionFileSignature;
        isValid = (sourceDocumentHash.Length != 0) && (previousVersionFileSignature != null);
    }
    public bjt GetKey()
    {
        lock (this)
        {
            return key == null ? null : (bjt)key.ajwq();
        }
    }
    public byte[] GetSalt()
    {
        lock (this)
        {
            return salt;
        }
    }
    public void Wipe()
    {
        lock (this)
        {
            isValid = false;
        }
    }
    public bool IsValid()
    {
        lock (this)
        {
            return isValid;
        }
    }
    private readonly byte[] salt;
    private readonly bjt key;
    private bool isValid;
}
