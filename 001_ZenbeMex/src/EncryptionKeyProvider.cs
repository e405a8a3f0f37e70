/// <summary>
/// Provides the encryption and signature key data of a session.
/// </summary>
internal sealed class EncryptionKeyProvider : IValueHolder4
{
    /// <summary>The session.</summary>
    private OwnedSession session;

    /// <summary>Encryption type.</summary>
    private int encryptionType;

    /// <summary>Random source used to generate the keys.</summary>
    private RandomSource3 random;

    /// <summary>
    /// The item is expected to be an OwnedSession; the random source and encryption type come from
    /// it.
    /// </summary>
    private void Initialize(CountedItem item)
    {
        session = (OwnedSession)item;
        random = item.GetSource();
        encryptionType = session.GetOwner().GetEncryptionType();
    }

    /// <summary>Generates the encryption and signature keys.</summary>
    /// <returns>The encryption and signature information.</returns>
    private QueryPair CreateKeyPair()
    {
        CodecParameters parameters = session.GetOwner().GetCodecParameters();
        // Buffer sizes come from the codec parameters, and GenerateKeys fills both buffers.
        byte[] signatureKey = new byte[parameters.GetSignatureKeySize()];
        byte[] encryptionKey = new byte[parameters.GetEncryptionKeySize()];
        parameters.GenerateKeys(encryptionKey, signatureKey, random);
        EncodedPayload2 encryptionInfo = new EncodedPayload2(session.GetOwner(), encryptionKey);
        DataSource2 signatureInfo = new DataSource2(session.GetOwner(), signatureKey);
        return new QueryPair(encryptionInfo, signatureInfo);
    }

    public void SetValue(CountedItem item)
    {
        Initialize(item);
    }

    /// <summary>
    /// Every call generates fresh keys; nothing is cached.
    /// </summary>
    public QueryPair GetValue()
    {
        return CreateKeyPair();
    }
}
