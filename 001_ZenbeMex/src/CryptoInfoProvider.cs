/// <summary>
/// Builds a fresh encryption setup for the owner given to SetValue. From the owner's random source
/// it draws a 16-byte salt and a key whose length is the format's GetDepth, then has CipherFactory
/// create the encrypted document and pairs that document's key info with the document itself.
/// SetValue must be called first, because GetValue dereferences the owner, and SetValue throws
/// InvalidCastException for an item that is not a ScopedChild.
/// </summary>
internal sealed class CryptoInfoProvider : IValueHolder4 {
    private ScopedChild owner;
    public CryptoInfoProvider() {
    }
    public void SetValue(CountedItem item) {
        owner = (ScopedChild)item;
    }
    public QueryPair GetValue() {
        RandomSource3 random = owner.GetSource();
        FormatKind format;
        EncryptedDocument2 document;
        byte[] salt = RandomSource3.NextBytes(random, 16);
        OwnerRef3 ownerRef = owner.GetOwner();
        format = ownerRef.GetFormat();
        CodecProfile codec = ownerRef.GetCodec();
        byte[] key = RandomSource3.NextBytes(random, format.GetDepth());
        document = CipherFactory.Create(format, codec, 0, salt, key);
        return new QueryPair(document.GetKeyInfo(), document);
    }
}
