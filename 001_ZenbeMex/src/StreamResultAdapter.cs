/*
 * Bridges byte exchanges to an encryption factory in two modes chosen by GetIsStrongKey. With a
 * strong key, Data(bytes) stores a pending block and Data() then exports it. Otherwise Data()
 * returns verifier key bytes and Data(bytes) encrypts with the kept handle. Either way the reader
 * is filled, and Reader() hands it out once.
 */
#pragma warning disable CS1591

internal sealed class StreamResultAdapter : IByteHolder
{
    protected readonly EncryptionFactory factory;

    protected KeyHandle keyHandle;

    protected BlockHandle pendingBlock;

    protected IByteReader reader;

    public StreamResultAdapter(EncryptionFactory factory)
    {
        this.factory = factory;
    }

    public byte[] Data()
    {
        if (factory.GetIsStrongKey())
        {
            byte[] result = factory.ExportKey(pendingBlock, out reader);
            pendingBlock = null;
            return result;
        }
        QueryPair pair = factory.CreateVerifier();
        keyHandle = (KeyHandle)pair.GetSecondary();
        return factory.GetKeyBytes((BlockHandle)pair.GetPrimary());
    }

    public void Data(byte[] data)
    {
        if (factory.GetIsStrongKey())
        {
            pendingBlock = factory.CreateKey(data);
        }
        else
        {
            reader = factory.EncryptWithKey(keyHandle, data);
            keyHandle = null;
        }
    }

    public IByteReader Reader()
    {
        IByteReader result = reader;
        reader = null;
        return result;
    }
}
