/*
 * Holds an optional start time and end time read from a sequence of ASN.1 tagged objects, and
 * encodes them back as a DER sequence with tags 0 and 1.
 */
using System;

internal sealed class ValuePair3 : AsnEncodable
{
	private readonly Asn1Time startTime;
	private readonly Asn1Time endTime;

	private ValuePair3(EncodableSequence sequence)
	{
		foreach (Asn1TaggedObject tagged in sequence)
		{
			// An item with Size 0 becomes the start time and any other item becomes the end time,
			// so later items overwrite earlier ones.
			if (tagged.Size() == 0)
			{
				startTime = Asn1Time.FromAsn1Primitive(tagged, true);
			}
			else
			{
				endTime = Asn1Time.FromAsn1Primitive(tagged, true);
			}
		}
	}

	public static ValuePair3 FromObject(object obj)
	{
		if (obj is ValuePair3)
		{
			return (ValuePair3)obj;
		}
		if (obj is EncodableSequence)
		{
			return new ValuePair3((EncodableSequence)obj);
		}
		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[0]);
		// A missing time is left out of the output, not encoded as empty.
		if (startTime != null)
		{
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, startTime) });
		}
		if (endTime != null)
		{
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, endTime) });
		}
		return new DerSequence(items);
	}
}
