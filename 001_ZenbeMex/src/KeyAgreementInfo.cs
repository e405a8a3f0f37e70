internal sealed partial class KeyAgreementInfo : NodeBase2
{
    /// <summary>
    /// Algorithm, public key and parameters are required; the constructor throws
    /// ArgumentNullException for any of them being null.
    /// </summary>
    private readonly HeaderBlock algorithm;
    private readonly HeaderBlock publicKey;
    private readonly HeaderBlock parameters;
    /// <summary>
    /// Nonce and supplement may be null.
    /// </summary>
    private readonly HeaderBlock nonce;
    private readonly TwoPartData supplement;

    public KeyAgreementInfo(HeaderBlock algorithm, HeaderBlock publicKey, HeaderBlock parameters,
        HeaderBlock nonce, TwoPartData supplement)
    {
        this.algorithm = algorithm ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077956640));
        this.publicKey = publicKey ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077957091));
        this.parameters = parameters ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077957110));
        this.nonce = nonce;
        this.supplement = supplement;
    }

    /// <summary>
    /// Null maps to null and an existing instance comes back unchanged; any other value is
    /// converted through ArgumentList.amml.
    /// </summary>
    public static KeyAgreementInfo FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is KeyAgreementInfo)
        {
            return (KeyAgreementInfo)value;
        }
        return new KeyAgreementInfo(ArgumentList.amml(value));
    }

    public static KeyAgreementInfo FromEncodable(SourceStream source, bool isExplicit)
    {
        return new KeyAgreementInfo(ArgumentList.amml(source, isExplicit));
    }

    /// <summary>
    /// Differs from FromEncodable only in reading through ammm instead of amml.
    /// </summary>
    public static KeyAgreementInfo FromEncodableLax(SourceStream source, bool isExplicit)
    {
        return new KeyAgreementInfo(ArgumentList.ammm(source, isExplicit));
    }

    public HeaderBlock GetAlgorithm()
    {
        return algorithm;
    }

    public HeaderBlock GetPublicKey()
    {
        return publicKey;
    }

    public HeaderBlock GetParameters()
    {
        return parameters;
    }

    public HeaderBlock GetNonce()
    {
        return nonce;
    }

    public TwoPartData GetSupplement()
    {
        return supplement;
    }

    /// <summary>
    /// Fixed order: the three required parts go to eivr, then nonce and supplement, which may be
    /// null, go to eivt; 5 is the list's initial capacity, one slot per part.
    /// </summary>
    public override AsnObject Encode()
    {
        ItemList5 items = new ItemList5(5);
        items.eivr(algorithm, publicKey, parameters);
        items.eivt(nonce, supplement);
        return new ValueCollection2(items);
    }
}
