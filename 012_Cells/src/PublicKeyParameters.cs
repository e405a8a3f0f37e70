/// <summary>
/// Pairs an octet-string encoded point with an integer curve identifier and converts to and from a
/// two-element DER sequence in the order point, identifier. FromObject returns an existing instance
/// unchanged and parses an ElementSet, which must have exactly two elements; any other input throws
/// ArgumentException naming its type. GetCurve returns the identifier as a big integer and
/// GetEncodedPoint returns the point bytes.
/// </summary>
internal sealed class PublicKeyParameters : SerializableBase
{
	private readonly Header curveId;

	private readonly BlobValue encodedPoint;

	public PublicKeyParameters(byte[] a, int b)
	{
		encodedPoint = new AsnOctetString(a);
		curveId = new Header(b);
	}

	private PublicKeyParameters(ElementSet a)
	{
		if (a.Count() != 2)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349433));
		}
		encodedPoint = BlobValue.FromObject(a[0]);
		curveId = Header.GetInstance(a[1]);
	}

	public static PublicKeyParameters FromObject(object a)
	{
		if (a is PublicKeyParameters)
		{
			return (PublicKeyParameters)a;
		}
		if (a is ElementSet)
		{
			return new PublicKeyParameters((ElementSet)a);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188349432));
	}

	public BigNumber2 GetCurve() => curveId.ToBigInteger();

	public byte[] GetEncodedPoint() => encodedPoint.bjvb();

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[2] { encodedPoint, curveId });
	}
}
