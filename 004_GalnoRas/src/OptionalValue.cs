/*
 * Pairs a numeric kind with an AsnEncodable value, built directly or from a tagged object whose
 * Size() result becomes the kind. Kinds 0 and 2 carry EmptyBinaryBlock.Instance and kind 1 carries
 * an ofh. GetContent wraps the kind and value in a ByteValueEntry.
 */
using System;

internal sealed class OptionalValue : AsnEncodable, IAsn1Choice
{
	private readonly int kind;

	private readonly AsnEncodable value;

	public OptionalValue()
	{
		kind = 0;
		value = EmptyBinaryBlock.Instance;
	}

	public OptionalValue(ofh content)
	{
		kind = 1;
		value = content;
	}

	public OptionalValue(int kind, AsnEncodable value)
	{
		this.kind = kind;
		this.value = value;
	}

	/// <summary>
	/// Size() sets the kind. For any result other than 0, 1 or 2, the value is left null.
	/// </summary>
	public OptionalValue(Asn1TaggedObject taggedObject)
	{
		kind = taggedObject.Size();
		switch (taggedObject.Size())
		{
		default:
			return;
		case 1:
			value = ofh.bxwu(taggedObject, false);
			return;
		case 0:
		case 2:
			value = EmptyBinaryBlock.Instance;
			return;
		}
	}

	/// <summary>
	/// Null and existing instances are returned unchanged, tagged objects are converted, and
	/// anything else throws ArgumentException.
	/// </summary>
	public static OptionalValue FromObject(object obj)
	{
		if (obj == null || obj is OptionalValue)
		{
			return (OptionalValue)obj;
		}
		if (obj is Asn1TaggedObject)
		{
			return new OptionalValue((Asn1TaggedObject)obj);
		}
		throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}

	public int GetKind()
	{
		return kind;
	}

	public AsnEncodable GetValue()
	{
		return value;
	}

	public override PdfObject GetContent()
	{
		return new ByteValueEntry(false, kind, value);
	}
}
