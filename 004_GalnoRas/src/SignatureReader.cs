/// <summary>
/// Reads an authenticated-enveloped ASN.1 structure from a sequence item in its constructor. It
/// keeps the originator info, encryption algorithm, authenticated and unauthenticated attributes,
/// MAC octets and a recipient store.
/// </summary>
internal sealed class SignatureReader
{
    internal GroupedLookup recipientStore;
    internal SequenceItem content;
    private OriginatorInfo originatorInfo;
    private CssValueTerm encryptionAlgorithm;
    private Asn1Collection authAttributes;
    private byte[] mac;
    private Asn1Collection unauthAttributes;

    public SignatureReader(SequenceItem item)
    {
      content = item;
      AuthEnvelopedData data = AuthEnvelopedData.GetInstance(item.GetContent7());
      originatorInfo = data.GetOriginatorInfo();
      Asn1Collection recipientInfos = data.GetRecipientInfos();
      EncryptedContentInfo2 encryptedContent = data.GetEncryptedContent();
      encryptionAlgorithm = encryptedContent.GetEncryptionAlgorithm();
      // The adapter passed to the recipient store keeps a reference to this reader. It is handed
      // over while authAttributes, mac and unauthAttributes are still unassigned.
      IEntryProvider2 provider = new ReaderAdapter(this);
      recipientStore = CipherFactory2.CreateRecipientStore(recipientInfos, provider);
      authAttributes = data.GetAuthAttributes();
      mac = data.GetMac().GetOctets();
      unauthAttributes = data.GetUnauthAttributes();
    }

    private sealed class ReaderAdapter : IEntryProvider2
    {
      private readonly SignatureReader owner;

      internal ReaderAdapter(SignatureReader owner)
      {
        this.owner = owner;
      }
    }
}
