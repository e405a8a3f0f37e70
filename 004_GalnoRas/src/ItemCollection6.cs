/// <summary>
/// ASN.1 wrapper for an array of IdentifierPair values; it parses them from a sequence and encodes
/// them back as a DER sequence.
/// </summary>
internal sealed class ItemCollection6 : AsnEncodable
{
	private IdentifierPair[] _items;

	public ItemCollection6(IdentifierPair[] items)
	{
		_items = items;
	}

	public ItemCollection6(IdentifierPair item)
	{
		_items = new IdentifierPair[] { item };
	}

	private ItemCollection6(EncodableSequence sequence)
	{
		_items = new IdentifierPair[sequence.GetCount()];
		int index = 0;
		foreach (AsnEncodable element in sequence)
		{
			_items[index++] = IdentifierPair.FromObject(element.GetContent());
		}
	}

	public static ItemCollection6 FromSource(Asn1TaggedObject taggedObject, bool explicitly)
	{
		return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
	}

	/// <summary>
	/// Returns an existing instance unchanged and null for null. Anything else is read as a
	/// sequence, and each element's content is converted with IdentifierPair.FromObject.
	/// </summary>
	public static ItemCollection6 FromObject(object obj)
	{
		if (obj is ItemCollection6)
		{
			return (ItemCollection6)obj;
		}
		if (obj != null)
		{
			return new ItemCollection6(EncodableSequence.FromObject(obj));
		}
		return null;
	}

	/// <summary>
	/// Returns a shallow copy, so callers cannot replace entries in the stored array.
	/// </summary>
	public IdentifierPair[] GetItems()
	{
		return (IdentifierPair[])_items.Clone();
	}

	public override PdfObject GetContent()
	{
		return new DerSequence(_items);
	}
}
