/*
 * Holds an ASN.1 structure made of an algorithm, parameters, a version, two optional collections
 * tagged 0 and 1, and a payload collection. It can be built from its parts, or from an encodable
 * sequence through FromObject. GetContent encodes it back as a BER sequence: the three required
 * fields first, then any optional tagged entries, then the payload.
 */
using System;
using System.Collections;

internal sealed class TaggedSequence3 : AsnEncodable
{
	private readonly OctetStringWrapper algorithm;
	private readonly Asn1Collection parameters;
	private readonly CompositeEffect version;
	private readonly Asn1Collection optionalFirst;
	private readonly Asn1Collection optionalSecond;
	private readonly Asn1Collection payload;
	public TaggedSequence3(OctetStringWrapper algorithm, Asn1Collection parameters, CompositeEffect version, Asn1Collection optionalFirst, Asn1Collection optionalSecond, Asn1Collection payload)
	{
		this.algorithm = algorithm;
		this.parameters = parameters;
		this.version = version;
		this.optionalFirst = optionalFirst;
		this.optionalSecond = optionalSecond;
		this.payload = payload;
	}
	private TaggedSequence3(EncodableSequence sequence)
	{
		IEnumerator enumerator = sequence.GetEnumerator();
		// The first three elements are read by position, so the sequence must start with
		// algorithm, parameters and version in that order.
		enumerator.MoveNext();
		algorithm = (OctetStringWrapper)enumerator.Current;
		enumerator.MoveNext();
		parameters = (Asn1Collection)enumerator.Current;
		enumerator.MoveNext();
		version = CompositeEffect.Create(enumerator.Current);
		while (enumerator.MoveNext())
		{
			// Tagged entries fill the optional slot chosen by Size(); any other element becomes
			// the payload, and a later one replaces an earlier one.
			PdfObject current = (PdfObject)enumerator.Current;
			object item = current;
			if (item is ByteValueEntry)
			{
				ByteValueEntry entry = (ByteValueEntry)item;
				switch (entry.Size())
				{
				case 0:
					optionalFirst = Asn1Collection.GetInstance(entry, false);
					break;
				case 1:
					optionalSecond = Asn1Collection.GetInstance(entry, false);
					break;
				default:
					// Only tags 0 and 1 are known; any other tag stops parsing.
					throw new ArgumentException("unknown tag value " + entry.Size());
				}
				continue;
			}
			payload = (Asn1Collection)item;
		}
	}
	public static TaggedSequence3 FromObject(object obj)
	{
		if (obj is TaggedSequence3)
		{
			// An existing instance is returned as is, not copied.
			return (TaggedSequence3)obj;
		}
		if (obj is EncodableSequence)
		{
			return new TaggedSequence3((EncodableSequence)obj);
		}
		// Any other type, null included, ends in an exception here.
		throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
	}
	public OctetStringWrapper Algorithm()
	{
		return algorithm;
	}
	public Asn1Collection Parameters()
	{
		return parameters;
	}
	public CompositeEffect Version()
	{
		return version;
	}
	public Asn1Collection OptionalFirst()
	{
		return optionalFirst;
	}
	public Asn1Collection OptionalSecond()
	{
		return optionalSecond;
	}
	public Asn1Collection Payload()
	{
		return payload;
	}
	public override PdfObject GetContent()
	{
		AsnEncodable[] array;
		AsnEncodable[] elements = new AsnEncodable[3];
		elements[0] = algorithm;
		elements[1] = parameters;
		elements[2] = version;
		ItemList list = new ItemList(elements);
		// Optional collections are written only when present, under the same tags 0 and 1 the
		// parser reads.
		if (optionalFirst != null)
		{
			array = new AsnEncodable[1];
			array[0] = new ByteValueEntry(false, 0, (AsnEncodable)optionalFirst);
			list.AddRange(array);
		}
		if (optionalSecond != null)
		{
			array = new AsnEncodable[1];
			array[0] = new ByteValueEntry(false, 1, (AsnEncodable)optionalSecond);
			list.AddRange(array);
		}
		// The payload is always added last, after any tagged entries.
		array = new AsnEncodable[1];
		array[0] = payload;
		list.AddRange(array);
		return new BerSequence(list);
	}
}
