/*
 * Holds a record that is read from and written back to an ASN.1 sequence: a header, an optional
 * source, a key and a value, an optional tag, a trailer and an optional extra set. Parse accepts a
 * raw Source or an ElementSet. GetIdentity rebuilds the sequence in the same order, passing the
 * three optional parts to xgz with the numbers 0, 1 and 2.
 */
using System;

internal sealed class ObjectRecord3 : SerializableBase
{
	private Header header;
	private ContainerKey source = null;
	private AttributeSet2 key;
	private Signature value;
	private AttributeSet2 tag = null;
	private BlobValue trailer;
	private AttributeSet2 extra = null;

	public ObjectRecord3(ContainerKey source, AttributeSet2 key,
		Signature value, AttributeSet2 tag, 
		BlobValue trailer,
		AttributeSet2 extra)
	{
		header = new Header(0);
		this.source = source;
		this.key = key;
		this.value = value;
		this.tag = tag;
		this.trailer = trailer;
		this.extra = extra;
	}

	/// <summary>
	/// Reads elements by position, and the first one must be a Header. An optional part is taken
	/// only when the next element is a Source; otherwise that element is read as the next required
	/// part.
	/// </summary>
	private ObjectRecord3(ElementSet sequence)
	{
		int index = 0;
		var elements = sequence;
		var current = index;
		index = current + 1;
		var item = elements[current].GetIdentity();

		header = (Header)item;

		item = sequence[index++].GetIdentity();
		if (item is Source)
		{
			source = ContainerKey.apyk((Source)item, false);
			item = sequence[index++].GetIdentity();
		}
		key = AttributeSet2.acko(item);
		item = sequence[index++].GetIdentity();
		value = Signature.atuu(item);
		item = sequence[index++].GetIdentity();
		if (item is Source)
		{
			tag = AttributeSet2.acko((Source)item, false);
			item = sequence[index++].GetIdentity();
		}
		trailer = BlobValue.FromObject(item);

		// Any element left after the trailer is read as the extra set.
		if (sequence.Count() > index)
		{
			item = sequence[index++].GetIdentity();
			extra = AttributeSet2.acko((Source)item, false);
		}
	}

	//根据ASN.1规范解析
	public static ObjectRecord3 Parse(Source source, bool explicitly)
	{
		return ObjectRecord3.Parse((object)ElementSet.FromAsn1Object(source, explicitly));
	}

	//根据ASN.1规范解析
	public static ObjectRecord3 Parse(object obj)
	{
		// Null and existing records pass through unchanged; any other type raises
		// ArgumentException with the type name.
		if (obj == null || obj is ObjectRecord3)
		{
			return (ObjectRecord3)obj;
		}

		if (obj is ElementSet)
		{
			return new ObjectRecord3((ElementSet)obj);
		}

		throw new System.ArgumentException(StringPool.Lookup(-188232977) + StreamUtil.GetTypeName(obj));
	}
	
	public Header GetHeader()
	{
		ObjectRecord3 _this = this;
		return _this.header;
	}

	public ContainerKey GetSource()
	{
		ObjectRecord3 _this = this;
		return _this.source;
	}

	public AttributeSet2 GetKey()
	{
		ObjectRecord3 _this = this;
		return _this.key;
	}

	public Signature GetValue()
	{
		ObjectRecord3 _this = this;
		return _this.value;
	}

	public AttributeSet2 GetTag()
	{
		ObjectRecord3 _this = this;
		return _this.tag;
	}

	public BlobValue GetTrailer()
	{
		ObjectRecord3 _this = this;
		return _this.trailer;
	}

	public AttributeSet2 GetExtra()
	{
		ObjectRecord3 _this = this;
		return _this.extra;
	}

	/// <summary>
	/// The header goes first and the parts keep the order the private constructor reads them in, so
	/// a written record parses back the same way.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection(new SerializableBase[]{header});
		
		collection.xgz(false, 0, source);
		collection.xgz(new SerializableBase[]{key, value});

		collection.xgz(false, 1, tag);
		collection.xgz(trailer);
		collection.xgz(false, 2, extra);

		return new NodeWrapper(collection);
	}
}
