/// <summary>
/// Pairs an ObjectIdentifier with an AttributeSet2 and encodes them as a two-element DER sequence
/// in that order. From returns null or an existing instance unchanged. It builds a new instance
/// from an ElementSet only when that set has exactly two elements, and it throws ArgumentException
/// for any other input.
/// </summary>
internal class ItemArrayProvider : SerializableBase
{
	private readonly ObjectIdentifier identifier;

	private readonly AttributeSet2 items;

	private ItemArrayProvider(ElementSet args)
	{
		if (args.Count() != 2)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188232360) + args.Count());
		}
		identifier = ObjectIdentifier.FromObject(args[0]);
		items = AttributeSet2.FromObject(args[1]);
	}

	public ItemArrayProvider(ObjectIdentifier marker, AttributeSet2 nested)
	{
		identifier = marker;
		items = nested;
	}

	public static ItemArrayProvider From(object obj)
	{
		if (obj == null || obj is ItemArrayProvider)
		{
			return (ItemArrayProvider)obj;
		}
		if (obj is ElementSet args)
		{
			return new ItemArrayProvider(args);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188305715));
	}

	public ObjectIdentifier First()
	{
		return identifier;
	}

	/// <summary>
	/// Elements returns CopyItems() of the set, whereas Second hands back the set itself.
	/// </summary>
	public SerializableBase[] Elements()
	{
		return items.CopyItems();
	}

	public AttributeSet2 Second()
	{
		return items;
	}

	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[2] { identifier, items });
	}
}
