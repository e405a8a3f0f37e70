/*
 * Represents an algorithm term paired with a byte payload as a two-element ASN.1 sequence.
 * FromTagged and FromObject read an existing sequence, taking the algorithm from element 0 and the
 * octet data from element 1. GetContent writes the same order back as a DER sequence, so reading
 * and writing stay symmetric.
 */
using System;

internal sealed class AlgorithmAndBytes : AsnEncodable
{
	private readonly byte[] _payload;
	private readonly CssValueTerm _algorithm;

	public AlgorithmAndBytes(CssValueTerm algorithm, byte[] payload)
	{
		_payload = payload;
		_algorithm = algorithm;
	}

	private AlgorithmAndBytes(EncodableSequence sequence)
	{
		// Exactly two elements are required; a sequence of one or three elements is rejected
		// before either field is read.
		if (sequence.GetCount() != 2)
		{
			throw new ArgumentException("Wrong number of elements in sequence", "seq");
		}
		_algorithm = CssValueTerm.CreateFromObject(sequence[0]);
		_payload = DerOctets2.GetInstance(sequence[1]).GetEncoded();
	}

	public static AlgorithmAndBytes FromTagged(Asn1TaggedObject obj, bool explicitly)
	{
		return FromObject(EncodableSequence.FromParser(obj, explicitly));
	}

	public static AlgorithmAndBytes FromObject(object obj)
	{
		if (obj is AlgorithmAndBytes)
		{
			return (AlgorithmAndBytes)obj;
		}
		if (obj is EncodableSequence)
		{
			return new AlgorithmAndBytes((EncodableSequence)obj);
		}
		throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}

	public CssValueTerm GetAlgorithm()
	{
		return _algorithm;
	}

	public byte[] GetPayload()
	{
		return _payload;
	}

	public override PdfObject GetContent()
	{
		AsnEncodable[] elements = new AsnEncodable[2];
		elements[0] = _algorithm;
		elements[1] = new BinaryPartWriter(_payload);
		return new DerSequence(elements);
	}
}
