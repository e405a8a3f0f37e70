/*
 * Reads a two-element ASN.1 sequence, octets first and an object identifier second, and writes it
 * back in that same order; FromKeyMaterial unwraps a tagged object and passes the resulting
 * sequence to FromObject.
 */
using System;

internal sealed class Gost3410Parameters2 : AsnEncodable
{
	private readonly DerOctets2 octets;

	private readonly ObjectIdentifier identifier;

	private Gost3410Parameters2(EncodableSequence sequence)
	{
		if (sequence.GetCount() != 2)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}
		octets = DerOctets2.GetInstance(sequence[0]);
		identifier = ObjectIdentifier.GetInstance(sequence[1]);
	}

	public static Gost3410Parameters2 FromKeyMaterial(Asn1TaggedObject taggedObject, bool explicitly)
	{
		return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
	}

	public static Gost3410Parameters2 FromObject(object value)
	{
		// Null yields null and an existing instance is returned as is; any other type that is not
		// a sequence throws.
		if (value == null || value is Gost3410Parameters2)
		{
			object obj = value;
			return (Gost3410Parameters2)((!(obj is Gost3410Parameters2)) ? null : obj);
		}
		if (value is EncodableSequence)
		{
			return new Gost3410Parameters2((EncodableSequence)value);
		}
		throw new ArgumentException("Invalid GOST3410Parameter: " + value.GetType().Name);
	}

	public override PdfObject GetContent()
	{
		AsnEncodable[] obj = new AsnEncodable[2] { octets, identifier };
		return new DerSequence(obj);
	}
}
