internal sealed class OcspRequest
	: AsnEncodable
{
	private readonly ObjectWrapper tbsRequest;
	private readonly SignatureBlock optionalSignature;

	public OcspRequest(
		ObjectWrapper	tbsRequest,
		SignatureBlock	signatureAlgorithm)
	{
		// The request body is required. The signature may be null because it is optional in the
		// grammar.
		if (tbsRequest == null)
		{
			throw new System.ArgumentNullException("tbsRequest");
		}

		this.tbsRequest = tbsRequest;
		this.optionalSignature = signatureAlgorithm;
	}

	private OcspRequest(
		EncodableSequence seq)
	{
		// The first element is always the request body.
		this.tbsRequest = ObjectWrapper.Create(seq[0]);

		// Only a two-element sequence carries a signature, which is read as an explicitly tagged
		// [0] element.
		if (seq.GetCount() == 2)
		{
			this.optionalSignature = SignatureBlock.Parse((Asn1TaggedObject)(object)seq[1], true);
		}
	}

	public static OcspRequest ParseTagged(Asn1TaggedObject obj, bool explicitly)
	{
		return FromObject(EncodableSequence.FromParser(obj, explicitly));
	}

	public static OcspRequest FromObject(
		object obj)
	{
		// null is passed through as null, and an existing instance is returned as is.
		if (obj == null || obj is OcspRequest)
		{
			return (OcspRequest) obj;
		}
		else if (obj is EncodableSequence)
		{
			return new OcspRequest((EncodableSequence) obj);
		}

		// Any other type is rejected. obj cannot be null here.
		throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}

	public ObjectWrapper TbsRequest()
	{
		return this.tbsRequest;
	}

	public SignatureBlock Requestor()
	{
		return this.optionalSignature;
	}

	/**
	 * Produce an object suitable for an Asn1OutputStream.
	 * <pre>
	 * OCSPRequest     ::=     SEQUENCE {
	 *     tbsRequest                  TBSRequest,
	 *     optionalSignature   [0]     EXPLICIT Signature OPTIONAL }
	 *
	 * TBSRequest      ::=     SEQUENCE {
	 *     version             [0]     EXPLICIT Version DEFAULT v1,
	 *     requestorName       [1]     EXPLICIT GeneralName OPTIONAL,
	 *     requestList                 SEQUENCE OF Request,
	 *     requestExtensions   [2]     EXPLICIT Extensions OPTIONAL }
	 *
	 * Signature       ::=     SEQUENCE {
	 *     signatureAlgorithm  AlgorithmIdentifier,
	 *     signature           BIT STRING,
	 *     certs               [0] EXPLICIT SEQUENCE OF Certificate OPTIONAL}
	 *
	 * Version         ::=             INTEGER  {  v1(0) }
	 *
	 * Request         ::=     SEQUENCE {
	 *     reqCert                     CertID,
	 *     singleRequestExtensions     [0] EXPLICIT Extensions OPTIONAL }
	 *
	 * CertID          ::=     SEQUENCE {
	 *     hashAlgorithm       AlgorithmIdentifier,
	 *     issuerNameHash      OCTET STRING, -- Hash of Issuer's DN
	 *     issuerKeyHash       OCTET STRING, -- Hash of Issuers public key
	 *     serialNumber        CertificateSerialNumber }
	 * </pre>
	 */
	public override PdfObject GetContent()
	{
		// The request body must come first, as in the OCSPRequest sequence.
		ItemList v = new ItemList(new AsnEncodable[] { this.tbsRequest });

		if (this.optionalSignature != null)
		{
			// The signature is written under tag [0] with the explicit flag, matching "[0]
			// EXPLICIT" and the explicit parse in the private constructor.
			v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, this.optionalSignature) });
		}

		return new DerSequence(v);
	}
}
