/*
 * Models a sequence of encoded objects made of an optional ObjectIdentifier, an optional Header
 * and an optional payload, followed by a required Source holding a variant of 0 to 2 and a tail
 * object. The parsing constructor takes each optional part only when the next element has the
 * matching type, and it requires the Source to be the last element. Emit writes the present parts
 * in order, then the tail wrapped in a context tag numbered by the variant. Equality and hashing
 * cover the three optional parts plus the tail.
 */
using System;
using System.IO;

internal sealed class OperandSequence : Asn1Object
{
	private ObjectIdentifier primaryMarker;

	private Header secondaryMarker;

	private Asn1Object payload;

	private int variant;

	private Asn1Object tail;

	public OperandSequence(ElementCollection elements)
	{
		int index = 0;
		// GetOperand throws once the index passes the end, so an empty collection fails here.
		Asn1Object current = GetOperand(elements, index);
		if (current is ObjectIdentifier)
		{
			primaryMarker = (ObjectIdentifier)current;
			index++;
			current = GetOperand(elements, index);
		}
		if (current is Header)
		{
			secondaryMarker = (Header)current;
			index++;
			current = GetOperand(elements, index);
		}
		// Anything that is not a Source at this point becomes the payload, whatever its type. For
		// [OID, Source] there is no header or payload, and the Source sits at index 1.
		if (!(current is Source))
		{
			payload = current;
			index++;
			current = GetOperand(elements, index);
		}
		// The Source must be the final element; for [OID, X, Source] the index is 2, so xgz() must
		// be 3.
		if (elements.xgz() != index + 1)
		{
			throw new ArgumentException(StringPool.Lookup(-188338637), StringPool.Lookup(-188338666));
		}
		if (!(current is Source))
		{
			throw new ArgumentException(StringPool.Lookup(-188338661), StringPool.Lookup(-188338511));
		}
		Source source = (Source)current;
		// The Source's count becomes the variant and its inner object becomes the tail.
		SetVariant(source.GetCount());
		if (variant < 0 || variant > 2)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188338502));
		}
		tail = source.GetInner();
	}

	/// <summary>
	/// The other parts may be null, but last must not be, since GetIdentity is called on it.
	/// </summary>
	public OperandSequence(ObjectIdentifier primary, Header secondary, Asn1Object content, int option, Asn1Object last)
	{
		SetPrimaryMarker(primary);
		SetSecondaryMarker(secondary);
		SetPayload(content);
		SetVariant(option);
		SetTail(last.GetIdentity());
	}

	internal override void Emit(TaggedWriter writer)
	{
		// Null optional parts are skipped when writing; the tail is wrapped in a context tag equal
		// to the variant, and the whole body is written as a constructed element with tag 8.
		MemoryStream memoryStream = new MemoryStream();
		WriteElement(memoryStream, primaryMarker);
		WriteElement(memoryStream, secondaryMarker);
		WriteElement(memoryStream, payload);
		WriteElement(memoryStream, new AsnContextTag(variant, tail));
		writer.WriteTaggedIntAndBytes(32, 8, memoryStream.ToArray());
	}

	protected override int ComputeHash()
	{
		// Starts from the tail's hash and XORs in each non-null part, so the tail must be set.
		int num = tail.GetHashCode();
		if (primaryMarker != null)
		{
			num ^= primaryMarker.GetHashCode();
		}
		if (secondaryMarker != null)
		{
			num ^= secondaryMarker.GetHashCode();
		}
		if (payload != null)
		{
			num ^= payload.GetHashCode();
		}
		return num;
	}

	protected override bool MatchesOther(Asn1Object other)
	{
		if (this == other)
		{
			return true;
		}
		OperandSequence sequence = other as OperandSequence;
		if (sequence == null)
		{
			return false;
		}
		// object.Equals lets two absent parts compare equal, while the tail is compared by calling
		// its own Equals.
		return object.Equals(primaryMarker, sequence.primaryMarker) && object.Equals(secondaryMarker, sequence.secondaryMarker) && object.Equals(payload, sequence.payload) && tail.Equals(sequence.tail);
	}

	public Asn1Object GetPayload()
	{
		return payload;
	}

	public void SetPayload(Asn1Object value)
	{
		payload = value;
	}

	public ObjectIdentifier GetPrimaryMarker()
	{
		return primaryMarker;
	}

	public void SetPrimaryMarker(ObjectIdentifier value)
	{
		primaryMarker = value;
	}

	public int GetVariant()
	{
		return variant;
	}

	public void SetVariant(int value)
	{
		// Rejects any new value outside the range 0 to 2 before storing it.
		if (value < 0 || value > 2)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188338535) + value);
		}
		variant = value;
	}

	public Asn1Object GetTail()
	{
		return tail;
	}

	public void SetTail(Asn1Object value)
	{
		tail = value;
	}

	public Header GetSecondaryMarker()
	{
		return secondaryMarker;
	}

	public void SetSecondaryMarker(Header value)
	{
		secondaryMarker = value;
	}

	private static Asn1Object GetOperand(ElementCollection elements, int index)
	{
		if (elements.xgz() <= index)
		{
			throw new ArgumentException(StringPool.Lookup(-188341890), StringPool.Lookup(-188341980));
		}
		// Returns the identity of the element at the given index.
		return elements[index].GetIdentity();
	}

	private static void WriteElement(MemoryStream stream, SerializableBase element)
	{
		// A null element writes nothing, which is how absent optional parts drop out of the
		// encoding.
		if (element != null)
		{
			byte[] array = element.TrySerialize();
			stream.Write(array, 0, array.Length);
		}
	}
}
