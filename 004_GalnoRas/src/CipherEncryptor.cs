/// <summary>
/// Recipient content decrypted with a key-encryption key
/// </summary>
internal sealed class CipherEncryptor : ResourceBase3
{
    /// <summary>
    /// The KEK recipient record that Load reads the wrapped session key from; it is set once, in
    /// the constructor.
    /// </summary>
    private KekRecipientInfo recipientInfo;

    internal CipherEncryptor(KekRecipientInfo info, IEntryProvider2 provider)
        : base(info.KeyEncryptionAlgorithm(), provider)
    {
        recipientInfo = info;
        // The inherited recipientId is filled with the octets of the KEK identifier's key
        // identifier, so this recipient is identified by that key id.
        recipientId = new SerializedBytes();
        KekIdentifier kekId = info.KekIdentifier();
        recipientId.SetData(kekId.KeyIdentifier().GetOctets());
    }

    public override NamedBufferedStream Load(ICipherParameters key)
    {
        try
        {
            byte[] encryptedKey = recipientInfo.EncryptedKey().GetOctets();
            ICipherTransform cipher = CipherFactory.CreateCipher(keyEncryptionAlgorithm.Algorithm().GetId());
            // false puts the cipher in unwrap (decrypt) mode, keyed with the caller's
            // key-encryption key.
            cipher.Setup(false, key);
            // The unwrapped bytes become the session key, under the name GetName returns.
            // ReadStream then uses that key to decrypt the content.
            KeyParameter sessionKey = KeyHelper.CreateKeyParameter(GetName(), cipher.Decrypt(encryptedKey, 0, encryptedKey.Length));
            return ReadStream(sessionKey);
        }
        catch (CipherCreationException e)
        {
            // Both failure kinds reach the caller as ContentException, with the cause kept as the
            // inner exception.
            throw new ContentException("couldn't create cipher.", e);
        }
        catch (InvalidKeyException2 e)
        {
            throw new ContentException("key invalid in message.", e);
        }
    }
}
