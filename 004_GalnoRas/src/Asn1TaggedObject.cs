/*
 * Pairs a tag number with an encodable value and an explicit flag to form an ASN.1 tagged object.
 * GetBaseObject unwraps the value through GetContent, and equality compares the tag, the flag and
 * the unwrapped content. Resize reads the content again under a requested universal tag: octet
 * string, sequence and set tags go to their own parsers, and any other tag falls back to the base
 * object when tagging is explicit.
 */
using System;

/// <summary>
/// Base class for tagged ASN.1 objects.
/// </summary>
internal abstract class Asn1TaggedObject : PdfObject, ISizedNode, IContentProvider
{
	internal int tagNo;
	internal AsnEncodable obj;
	internal bool explicitly = true;

	protected Asn1TaggedObject(int tagNo, AsnEncodable obj)
	{
		this.explicitly = true;
		this.tagNo = tagNo;
		this.obj = obj;
	}

	protected Asn1TaggedObject(bool explicitly, int tagNo, AsnEncodable obj)
	{
		// A choice value can't be tagged implicitly, because its own tag selects the alternative,
		// so an IAsn1Choice forces explicit tagging whatever the caller passed.
		this.explicitly = explicitly || obj is IAsn1Choice;
		this.tagNo = tagNo;
		this.obj = obj;
	}

	public static Asn1TaggedObject GetContextInstance(Asn1TaggedObject obj, bool explicitly)
	{
		if (explicitly)
		{
			// Only explicit tagging is accepted here, and the inner content is cast to a tagged
			// object, so it must itself be one.
			return (Asn1TaggedObject)obj.GetBaseObject();
		}

		throw new ArgumentException("implicitly tagged tagged object");
	}

	public static Asn1TaggedObject GetInstance(object obj)
	{
		if (obj == null || obj is Asn1TaggedObject)
		{
			return (Asn1TaggedObject)obj;
		}

		throw new ArgumentException("Unknown object in GetInstance: " + obj.GetType().FullName, "obj");
	}

	protected override bool IsEqualTo(PdfObject other)
	{
		Asn1TaggedObject tagged = other as Asn1TaggedObject;
		if (tagged == null)
		{
			return false;
		}

		return tagNo == tagged.tagNo && explicitly == tagged.explicitly && Equals(GetBaseObject(), tagged.GetBaseObject());
	}

	protected override int ComputeHashCode()
	{
		int hashCode = tagNo.GetHashCode();
		if (obj != null)
		{
			hashCode ^= obj.GetHashCode();
		}
		return hashCode;
	}

	public int Size()
	{
		return tagNo;
	}

	public bool IsExplicit()
	{
		return explicitly;
	}

	public bool IsConstructed()
	{
		return false;
	}

	public PdfObject GetBaseObject()
	{
		if (obj == null)
		{
			return null;
		}

		return obj.GetContent();
	}

	public IContentProvider Resize(int tag, bool isExplicit)
	{
		switch (tag)
		{
			case 4:
				return DerOctets2.GetInstance(this, isExplicit).ToAsn1Object();
			case 16:
				return EncodableSequence.FromParser(this, isExplicit).CreateCollection();
			case 17:
				return Asn1Collection.GetInstance(this, isExplicit).ToCollection();
		}

		if (isExplicit)
		{
			return GetBaseObject();
		}

		throw EnvironmentHelpers.CreateNotImplemented("implicit tagging for tag: " + tag);
	}

	public override string ToString()
	{
		return "[" + tagNo + "]" + obj;
	}
}
