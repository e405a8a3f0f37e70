/// <summary>
/// Produces key-transport recipient info. Produce takes the algorithm from transform.KeyInfo and
/// wraps the key bytes with the same transform. It names the recipient by issuer and serial when
/// one was given, and by key identifier otherwise. Each constructor sets just one of the two
/// identifiers. CreateContext and GetPayload are virtual, so subclasses can change the algorithm or
/// the wrapping.
/// </summary>
internal class EnvelopeBuilder : IResultProducer
{
    private readonly BaseTransform transform;
    private IssuerSerial issuerSerial;
    private BaseAdapter keyIdentifier;

    /// <summary>
    /// Issuer and serial come from the signature's signed data.
    /// </summary>
    public EnvelopeBuilder(DigitalSignature2 signature, BaseTransform transform)
        : this(new IssuerSerial(signature.GetSignedData()), transform)
    {
    }

    public EnvelopeBuilder(IssuerSerial issuerSerial, BaseTransform transform)
    {
        this.issuerSerial = issuerSerial;
        this.transform = transform;
    }

    public EnvelopeBuilder(byte[] keyIdentifier, BaseTransform transform)
    {
        this.keyIdentifier = new BaseAdapter(keyIdentifier);
        this.transform = transform;
    }

    public RecipientInfoResult Produce(KeyMaterial6 key, RandomSource random)
    {
        Binding algorithm = this.CreateContext();
        byte[] payload = this.GetPayload(key);
        RecipientId recipientId;
        if (this.issuerSerial != null)
        {
            recipientId = new RecipientId(this.issuerSerial);
        }
        else
        {
            recipientId = new RecipientId(this.keyIdentifier);
        }
        return new RecipientInfoResult(new KeyTransportInfo(recipientId, algorithm, new BinaryValue(payload)));
    }

    protected virtual Binding CreateContext()
    {
        return (Binding)this.transform.KeyInfo();
    }

    protected virtual byte[] GetPayload(KeyMaterial6 key)
    {
        return this.transform.Wrap(key.GetKeyBytes()).Collect();
    }
}
