/*
 * Wraps one ASN.1 element as an Asn1Object, built either from raw bytes through
 * ByteSourceBase.bvve or from a sequence that must hold exactly one element. The static factories
 * return existing instances as they are and otherwise convert the input with Asn1Sequence.brye or
 * bryf. Every item lookup, equality test and hash goes through ToParser, which wraps the content
 * in a new DerSequence on each call.
 */
using System;
internal sealed class EncodedSequence : Asn1Object
{
	private readonly Asn1Converter content;

	public EncodedSequence(byte[] data)
	{
		content = ByteSourceBase.bvve(data);
	}

	[Obsolete("Use 'GetInstance' instead")]
	public EncodedSequence(Asn1Sequence sequence)
	{
		int count = sequence.Count;
		// A sequence of two elements throws ArgumentException with the count 2 appended to the
		// message.
		if (count != 1)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246116212));
		}
		content = Asn1Converter.egcd(sequence[0]);
	}

	public static EncodedSequence FromObject(object value)
	{
		// Null gives null here, whereas FromEncodable throws on null.
		if (value == null)
		{
			return null;
		}
		if (value is EncodedSequence result)
		{
			return result;
		}
		return new EncodedSequence(Asn1Sequence.brye(value));
	}

	public static EncodedSequence FromTagged(Source2 tagged, bool explicitTag)
	{
		return new EncodedSequence(Asn1Sequence.brye(tagged, explicitTag));
	}

	public static EncodedSequence FromEncodable(Asn1Encodable value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246116193));
		}
		if (value is EncodedSequence result)
		{
			return result;
		}
		Asn1Sequence sequence = Asn1Sequence.brye(value);
		if (sequence != null)
		{
			return new EncodedSequence(sequence);
		}
		return null;
	}

	public static EncodedSequence FromTaggedImplicit(Source2 tagged, bool explicitTag)
	{
		return new EncodedSequence(Asn1Sequence.bryf(tagged, explicitTag));
	}

	public byte[] GetEncoded()
	{
		return ArrayComparer.bxfv(content.egcf());
	}

	public Asn1Object ToParser()
	{
		// A fresh DerSequence is built per call, so each lookup, comparison or hash allocates one.
		return new DerSequence((Asn1Encodable)content);
	}

	internal override ByteIterator GetItem(int index)
	{
		return ToParser().GetItem(index);
	}

	internal override ByteIterator GetItem(int index, int offset, int length)
	{
		return ToParser().GetItem(index, offset, length);
	}

	internal override OrderedKey GetItem()
	{
		return ToParser().GetItem();
	}

	internal override OrderedKey GetItem(int index, int offset)
	{
		return ToParser().GetItem(index, offset);
	}

	protected override bool IsEqual(Asn1Object other)
	{
		return ToParser().bqoz(other);
	}

	protected override int ComputeHash()
	{
		return ToParser().bqoz();
	}
}
