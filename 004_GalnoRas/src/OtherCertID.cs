/// <summary>
/// ASN.1 structure made of a certificate hash and an optional issuer serial. It is built either
/// directly or from a one- or two-element sequence through GetInstance. GetContent turns it back
/// into a DER sequence and leaves out the second element when it is absent.
/// </summary>
internal sealed class OtherCertId : AsnEncodable
{
	private readonly HashDigest _certHash;

	private readonly Envelope _issuerSerial;

	private OtherCertId(EncodableSequence seq)
	{
		if (seq == null)
		{
			throw new System.ArgumentNullException("seq");
		}
		if (seq.GetCount() < 1 || seq.GetCount() > 2)
		{
			throw new System.ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
		}
		_certHash = HashDigest.FromObject(seq[0].GetContent());
		if (seq.GetCount() > 1)
		{
			_issuerSerial = Envelope.FromObject(seq[1].GetContent());
		}
	}

	public OtherCertId(HashDigest otherCertHash, Envelope issuerSerial)
	{
		if (otherCertHash == null)
		{
			throw new System.ArgumentNullException("otherCertHash");
		}
		_certHash = otherCertHash;
		_issuerSerial = issuerSerial;
	}

	/// <summary>
	/// Null and existing OtherCertId instances are returned unchanged; an EncodableSequence is
	/// parsed, and any other type throws.
	/// </summary>
	public static OtherCertId GetInstance(object obj)
	{
		if (obj != null && !(obj is OtherCertId))
		{
			if (obj is EncodableSequence)
			{
				return new OtherCertId((EncodableSequence)obj);
			}
			throw new System.ArgumentException("Unknown object in 'OtherCertID' factory: " + obj.GetType().Name, "obj");
		}
		return (OtherCertId)obj;
	}

	public HashDigest GetCertHash()
	{
		return _certHash;
	}

	public Envelope GetIssuerSerial()
	{
		return _issuerSerial;
	}

	public override PdfObject GetContent()
	{
		ItemList obj = new ItemList(new AsnEncodable[1] { _certHash.GetContent() });
		// Leaving out a null issuer serial gives the one-element form that the sequence
		// constructor accepts.
		if (_issuerSerial != null)
		{
			obj.AddRange(new AsnEncodable[1] { _issuerSerial.GetContent() });
		}
		return new DerSequence(obj);
	}
}
