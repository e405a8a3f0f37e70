/*
 * Pairs an ASN.1 object identifier with a collection of values. A pair is built either directly or
 * from a two-element sequence, and GetContent encodes it as a DER sequence with the identifier
 * first.
 */
using System;

internal sealed class PairValue : AsnEncodable
{
	private readonly ObjectIdentifier identifier;
	private readonly Asn1Collection values;

	private PairValue(EncodableSequence seq)
	{
		// Any count other than two is rejected before either element is read.
		if (seq.GetCount() != 2)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}

		this.identifier = ObjectIdentifier.GetInstance(seq[0]);
		this.values = Asn1Collection.GetInstance(seq[1]);
	}

	public PairValue(ObjectIdentifier identifier, Asn1Collection value)
	{
		this.identifier = identifier;
		this.values = value;
	}

	public static PairValue FromObject(object obj)
	{
		// Null is returned as null, and an existing instance is returned unchanged.
		if (obj == null || obj is PairValue)
		{
			return (PairValue)obj;
		}
		if (obj is EncodableSequence)
		{
			return new PairValue((EncodableSequence)obj);
		}
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}

	public ObjectIdentifier GetFirst()
	{
		PairValue t = this;
		return t.identifier;
	}

	public Asn1Collection GetSecond()
	{
		PairValue t = this;
		return t.values;
	}

	public override PdfObject GetContent()
	{
		AsnEncodable[] v = new AsnEncodable[]
		{
			identifier,
			values
		};
		return new DerSequence(v);
	}
}
