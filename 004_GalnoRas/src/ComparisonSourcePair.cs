/*
 * Holds two optional sequences and converts them to and from a sequence of tagged entries, where
 * tag 0 is the first source and tag 1 the second. They can be read from a parsed sequence or built
 * from two node lists, and GetContent writes only the sources that are set.
 */
using System;
using System.Collections;

internal sealed class ComparisonSourcePair : AsnEncodable
{
	private EncodableSequence firstSource;

	private EncodableSequence secondSource;

	public ComparisonSourcePair(EncodableSequence sequence)
	{
		// Each entry is routed by its Size() value: 0 fills the first source and 1 the second.
		// Other values are ignored, and a repeated value overwrites the earlier one.
		foreach (Asn1TaggedObject tagged in sequence)
		{
			switch (tagged.Size())
			{
			case 0:
				firstSource = EncodableSequence.FromParser(tagged, false);
				break;
			case 1:
				secondSource = EncodableSequence.FromParser(tagged, false);
				break;
			}
		}
	}

	public ComparisonSourcePair(IList first, IList second)
	{
		// A null list leaves that source null, so GetContent omits its entry.
		if (first != null)
		{
			firstSource = ToSequence(first);
		}
		if (second != null)
		{
			secondSource = ToSequence(second);
		}
	}

	public static ComparisonSourcePair FromObject(object obj)
	{
		// Null comes back as null and an existing pair is returned unchanged; any type other than
		// EncodableSequence throws.
		if (obj == null || obj is ComparisonSourcePair)
		{
			return (ComparisonSourcePair)obj;
		}
		if (obj is EncodableSequence)
		{
			return new ComparisonSourcePair((EncodableSequence)obj);
		}
		throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}

	private DerSequence ToSequence(IList items)
	{
		ChildNode[] elements = new ChildNode[items.Count];
		for (int i = 0; i < items.Count; i++)
		{
			// Every item must be a ChildNode, or the cast throws InvalidCastException.
			elements[i] = (ChildNode)items[i];
		}
		return new DerSequence((AsnEncodable[])elements);
	}

	public EncodableSequence GetFirstSource()
	{
		return firstSource;
	}

	public EncodableSequence GetSecondSource()
	{
		return secondSource;
	}

	public override PdfObject GetContent()
	{
		// Entries go in tag order, 0 then 1, so a pair with both sources null encodes as an empty
		// sequence.
		ItemList list = new ItemList(new AsnEncodable[0]);
		if (firstSource != null)
		{
			list.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, firstSource) });
		}
		if (secondSource != null)
		{
			list.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, secondSource) });
		}
		return new DerSequence(list);
	}
}
