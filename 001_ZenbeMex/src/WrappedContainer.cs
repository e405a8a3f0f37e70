/*
 * ASN.1 structure holding a zero version, a subject name, public key info and optional attributes.
 * It is encoded as a DER sequence, with the attributes added through AddOptionalTagged under tag
 * 0. The constructor rejects a null subject or null key info and checks the attributes.
 * FromObject, FromData and FromDataLenient build instances from encoded sequences.
 */
using System;

internal sealed partial class WrappedContainer : Asn1Encodable
{
	private readonly AlgorithmId version;

	private readonly DistinguishedName subject;

	private readonly ImageInfo2 publicKeyInfo;

	private readonly CertificateName attributes;

	public WrappedContainer(DistinguishedName d, ImageInfo2 e, CertificateName x)
	{
		// The version is always zero for instances made by this constructor.
		this.version = AlgorithmId.Zero;
		this.subject = (d ?? throw new ArgumentNullException(StringTable.Get(1245982584)));
		this.publicKeyInfo = (e ?? throw new ArgumentNullException(StringTable.Get(1245982581)));
		this.attributes = WrappedContainer.ValidateAttributes(x);
	}

	public static WrappedContainer FromObject(object d)
	{
		if (d == null)
		{
			return null;
		}
		WrappedContainer container = d as WrappedContainer;
		if (container != null)
		{
			// An existing instance is returned as is, and anything else must convert to an
			// Asn1Sequence.
			return container;
		}
		return new WrappedContainer(Asn1Sequence.GetInstance(d));
	}

	public static WrappedContainer FromData(Source2 d, bool e)
	{
		return new WrappedContainer(Asn1Sequence.GetInstance(d, e));
	}

	public static WrappedContainer FromDataLenient(Source2 d, bool e)
	{
		return new WrappedContainer(Asn1Sequence.GetInstanceOptional(d, e));
	}

	public AlgorithmId GetDefaultSource()
	{
		return this.version;
	}

	public DistinguishedName GetPrimary()
	{
		return this.subject;
	}

	public ImageInfo2 GetSecondary()
	{
		return this.publicKeyInfo;
	}

	public CertificateName GetItems()
	{
		return this.attributes;
	}

	public override Asn1Object ToAsn1()
	{
		Asn1Vector vector = new Asn1Vector(4);
		vector.Add(new Asn1Encodable[]
		{
			this.version,
			this.subject,
			this.publicKeyInfo
		});
		vector.AddOptionalTagged(false, 0, this.attributes);
		return new DerSequence(vector);
	}

	private static CertificateName ValidateAttributes(CertificateName d)
	{
		if (d != null)
		{
			foreach (Asn1Encodable item in d)
			{
				AttributeEntry attribute = AttributeEntry.GetInstance(item);
				// Any ChallengePassword attribute must carry exactly one value; for example, one
				// with two values throws ArgumentException. A null attribute set is returned
				// unchanged.
				if (CertificateAlgorithmIds.ChallengePassword.IsEqual(attribute.GetAttributeType()) && attribute.GetValues().Count != 1)
				{
					throw new ArgumentException(StringTable.Get(1245982548));
				}
			}
		}
		return d;
	}
}
