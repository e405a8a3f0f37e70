/// <summary>
/// Unpacks an identifier into parts once, in the constructor, and then only hands them out. The
/// constructor reads one record from the identifier and builds a member set from the record's fill
/// and outline, together with a stream source made from its transform bytes. It then keeps the
/// clip, the effects bytes and the extra set. Getters wrap the two attribute sets in new KeyReader
/// objects, or return null when a set is absent.
/// </summary>
internal sealed class KeyBundle
{
    internal BindingList publicKey;
    internal AlgorithmIdentifier4 certificate;
    private Algorithm subject;
    private AttributeSet2 privateKey;
    private AttributeSet2 secondaryKey;
    private byte[] keyData;

    public KeyBundle(AlgorithmIdentifier4 identifier)
    {
        this.certificate = identifier;
        ObjectRecord2 record = ObjectRecord2.FromObject(identifier.oyw());
        this.privateKey = record.GetFill();
        this.subject = record.GetOutline();
        IStreamSource source = new iuw(BlobValue.FromObject(record.GetTransform().oyw()).bjvb());
        MemberBinder binder = new AlgorithmRegistry2.StaticBinder(this.subject, source);
        this.publicKey = AlgorithmRegistry2.CreateMemberSet(this.privateKey, binder);
        // privateKey briefly held the fill only to build publicKey above. Moving this line earlier
        // would pass the clip to CreateMemberSet instead.
        this.privateKey = record.GetClip();
        this.keyData = record.GetEffects().bjvb();
        this.secondaryKey = record.GetExtra();
    }

    public byte[] GetKeyData()
    {
        return ByteUtil.mhb(this.keyData);
    }

    public Algorithm GetSubjectName()
    {
        return this.subject;
    }

    public string GetSubjectText()
    {
        return this.subject.cbad().bpmt();
    }

    public BindingList GetPublicKey()
    {
        return this.publicKey;
    }

    public AlgorithmIdentifier4 GetCertificate()
    {
        return this.certificate;
    }

    public KeyReader GetPrivateKey()
    {
        if (this.privateKey == null)
        {
            return null;
        }
        return new KeyReader(this.privateKey);
    }

    public KeyReader GetSecondaryKey()
    {
        if (this.secondaryKey == null)
        {
            return null;
        }
        return new KeyReader(this.secondaryKey);
    }

    public byte[] GetRawCertificate()
    {
        return this.certificate.Serialize();
    }
}
