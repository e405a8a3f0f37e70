/// <summary>
/// Splits an authenticated-data message carried in a SequenceItem into its parts, all in the
/// constructor, and afterwards only hands them out. The recipient infos, the MAC algorithm and a
/// byte source over the encapsulated content's octets go to CipherFactory2.Build to produce the
/// signer lookup. The getters do no parsing. The two attribute readers return null when their
/// attribute set is absent and otherwise build a new AttributeCollection3 on each call.
/// </summary>
internal sealed class SigningPackage
{
    internal GroupedLookup signer;

    internal SequenceItem source;

    private CssValueTerm keyInfo;

    private Asn1Collection signatures;

    private Asn1Collection timestamps;

    private byte[] payload;

    public SigningPackage(SequenceItem signerInfo)
    {
        source = signerInfo;

        // Parse message.
        AuthenticatedData message = AuthenticatedData.GetInstance(signerInfo.GetContent7());

        Asn1Collection signedData = message.GetRecipientInfos();
        keyInfo = message.GetMacAlgorithm();
        SequenceItem encryptedAeskey = message.GetEncapsulatedContent();

        // The encapsulated content is read as an octet string, and its encoding is served as a
        // byte source to the key checker.
        ContentReader2 decrypted = new ByteArrayStreamSource(DerOctets2.GetInstance(encryptedAeskey.GetContent7()).GetEncoded());

        IEntryProvider2 bcpKey = new CipherFactory2.CheckerContext(keyInfo, decrypted);

        signer = CipherFactory2.Build(signedData, bcpKey);

        // The signatures field holds the authenticated attributes and the timestamps field holds
        // the unauthenticated ones. Either may be null, which the two reader getters check.
        signatures = message.GetAuthAttributes();
        // The MAC is kept in encoded form; GetPayload returns it through
        // ArrayUtilities.CloneBytes.
        payload = message.GetMac().GetEncoded();
        timestamps = message.GetUnauthAttributes();
    }

    public byte[] GetPayload()
    {
        SigningPackage self = this;
        byte[] result = ArrayUtilities.CloneBytes(self.payload);
        return result;
    }

    public CssValueTerm GetKeyInfo()
    {
        SigningPackage self = this;
        CssValueTerm result = self.keyInfo;
        return result;
    }

    public string GetKeyName()
    {
        SigningPackage self = this;
        string result = self.keyInfo.GetHead().GetId();
        return result;
    }

    public GroupedLookup GetSigner()
    {
        SigningPackage self = this;
        GroupedLookup result = self.signer;
        return result;
    }

    public SequenceItem GetSource()
    {
        SigningPackage self = this;
        SequenceItem result = self.source;
        return result;
    }

    public AttributeCollection3 GetSignatureReader()
    {
        SigningPackage self = this;
        if (self.signatures == null)
        {
            return null;
        }

        SigningPackage current = this;
        AttributeCollection3 result = new AttributeCollection3(current.signatures);
        return result;
    }

    public AttributeCollection3 GetTimestampReader()
    {
        SigningPackage self = this;
        if (self.timestamps == null)
        {
            return null;
        }

        SigningPackage current = this;
        AttributeCollection3 result = new AttributeCollection3(current.timestamps);
        return result;
    }

    public byte[] GetSourceBytes()
    {
        SigningPackage self = this;
        byte[] result = self.source.GetBytes();
        return result;
    }
}
