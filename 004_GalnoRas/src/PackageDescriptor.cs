/*
 * Holds a DER sequence of three required elements followed by up to two optional explicitly tagged
 * elements, and converts it both ways. The sequence constructor reads the parts, and GetContent
 * writes them back, tagging optionalKey as 0 and optionalSeal as 1 and leaving out either one when
 * it is null.
 */
using System;

internal sealed class PackageDescriptor : AsnEncodable
{
	private readonly QuadrupleSequence identity;

	private readonly OptionalValue payload;

	private readonly Asn1GeneralizedTime signature;

	private readonly Asn1GeneralizedTime optionalKey;

	private readonly Asn1Extension optionalSeal;

	public PackageDescriptor(QuadrupleSequence identity, OptionalValue payload, Asn1GeneralizedTime signature, Asn1GeneralizedTime optionalKey, Asn1Extension optionalSeal)
	{
		this.identity = identity;
		this.payload = payload;
		this.signature = signature;
		this.optionalKey = optionalKey;
		this.optionalSeal = optionalSeal;
	}

	public PackageDescriptor(EncodableSequence sequence)
	{
		identity = QuadrupleSequence.FromObject(sequence[0]);
		payload = OptionalValue.FromObject((object)sequence[1]);
		signature = (Asn1GeneralizedTime)(object)sequence[2];
		// With five or more elements, both optional fields come from positions 3 and 4. With
		// exactly four, the single tagged element becomes optionalKey when its Size() is 0 and
		// optionalSeal otherwise. With three, both stay null.
		if (sequence.GetCount() > 4)
		{
			optionalKey = Asn1GeneralizedTime.GetInstance((Asn1TaggedObject)sequence[3], true);
			optionalSeal = Asn1Extension.GetInstance((Asn1TaggedObject)sequence[4], true);
		}
		else if (sequence.GetCount() > 3)
		{
			Asn1TaggedObject tagged = (Asn1TaggedObject)(object)sequence[3];
			if (tagged.Size() == 0)
			{
				optionalKey = Asn1GeneralizedTime.GetInstance(tagged, true);
			}
			else
			{
				optionalSeal = Asn1Extension.GetInstance(tagged, true);
			}
		}
	}

	public static PackageDescriptor FromStream(Asn1TaggedObject obj, bool explicitly)
	{
		return FromObject((object)EncodableSequence.FromParser(obj, explicitly));
	}

	public static PackageDescriptor FromObject(object obj)
	{
		// A null input yields null, and an existing instance is returned as is. Any type other
		// than EncodableSequence throws ArgumentException naming that type.
		if (obj == null || obj is PackageDescriptor)
		{
			return (PackageDescriptor)obj;
		}
		if (obj is EncodableSequence)
		{
			return new PackageDescriptor((EncodableSequence)obj);
		}
		throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}

	public QuadrupleSequence GetIdentity()
	{
		return identity;
	}

	public OptionalValue GetPayload()
	{
		return payload;
	}

	public Asn1GeneralizedTime GetSignature()
	{
		return signature;
	}

	public Asn1GeneralizedTime GetOptionalKey()
	{
		return optionalKey;
	}

	public Asn1Extension GetOptionalSeal()
	{
		return optionalSeal;
	}

	public override PdfObject GetContent()
	{
		// The element order matches what the sequence constructor expects: the three required
		// parts first, then tag 0, then tag 1.
		ItemList items = new ItemList(new AsnEncodable[] { identity, payload, signature });
		if (optionalKey != null)
		{
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, optionalKey) });
		}
		if (optionalSeal != null)
		{
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, optionalSeal) });
		}
		return new DerSequence(items);
	}
}
