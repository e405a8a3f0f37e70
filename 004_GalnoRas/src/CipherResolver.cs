/// <summary>
/// Recovers the content key for a password recipient and opens the content with it. Load reads the
/// recipient's parameter sequence, taking element 0 as the algorithm identifier and element 1 as
/// the IV. It derives the key by casting the supplied parameters to Pbkdf2KeyDerivation2, runs the
/// cipher in decrypt mode over the encrypted key, and passes the resulting key parameter to
/// ReadStream. Cipher-creation and invalid-key failures are rethrown as ContentException, while
/// other exceptions, including a failed cast, propagate unchanged. ResolveHeader returns the
/// recipient's originator.
/// </summary>
internal sealed class CipherResolver : ResourceBase3
{
    private readonly PasswordRecipientInfo recipientInfo;

    internal CipherResolver(PasswordRecipientInfo decryptParameterSet, IEntryProvider2 packetFactory)
        : base(decryptParameterSet.Recipient(), packetFactory)
    {
        recipientInfo = decryptParameterSet;
        serializedData = new SerializedBytes();
    }

    public CssValueTerm ResolveHeader()
    {
        return recipientInfo.Originator();
    }

    public override NamedBufferedStream Load(ICipherParameters algorithm)
    {
        try
        {
            var info = CssValueTerm.CreateFromObject(recipientInfo.Recipient());
            var parameters = (EncodableSequence) info.GetTail();
            var encryptedKey = recipientInfo.EncryptedKey().GetEncoded();

            var algorithmId = ObjectIdentifier.GetInstance(parameters[0]).GetId();
            var cipherName = CipherFactory2.Instance.GetCipherName(algorithmId);
            var cipher = CipherUtilities2.GetCipher(cipherName);
            var ivBytes = DerOctets2.GetInstance(parameters[1]).GetEncoded();

            ICipherParameters key = ((Pbkdf2KeyDerivation2) algorithm).CreateKey(algorithmId);
            key = new ParametersWithIv(key, ivBytes);
            cipher.Setup(false, key);
            var keyParameter = KeyHelper.CreateKeyParameter(GetName(), cipher.Decrypt(encryptedKey, 0, encryptedKey.Length));
            return ReadStream(keyParameter);
        }
        catch (CipherCreationException e)
        {
            throw new ContentException("couldn't create cipher.", e);
        }
        catch (InvalidKeyException2 e)
        {
            throw new ContentException("key invalid in message.", e);
        }
    }
}
