/// <summary>
/// A jgs built from an Asn1Factory's egcf result, from a signature with its hash algorithm and
/// signed data, or from a key.
/// </summary>
internal sealed class DocumentPartWrapper : jgs
{
	public DocumentPartWrapper(Asn1Factory factory)
		: base(ValueList2.brye(factory.egcf()))
	{
	}

	public DocumentPartWrapper(DigitalSignature2 signature)
		: base(CertificateEncoder.cozq(signature), new ChoiceBeta(new GeneralName(signature.GetHashAlgorithm())), signature.GetSignedData().daik())
	{
	}

	public DocumentPartWrapper(AsymmetricKey key)
		: base(CertificateEncoder.cozp(key))
	{
	}
}
