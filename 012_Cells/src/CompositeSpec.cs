/*
 * Wraps a required key identifier with an optional header and item collection, converting to and
 * from an ASN.1 DER sequence whose first element is the target.
 */
using System;

internal sealed class CompositeSpec : SerializableBase
{
	private readonly KeyIdentifier target;

	private readonly Header options;

	private readonly ItemCollection context;

	private CompositeSpec(ElementSet elements)
	{
		// The first element is always read as the target, and every later element is sorted by
		// type: a Header goes to options and anything else to context. A later duplicate therefore
		// overwrites an earlier one, and a one-element set leaves both null.
		target = KeyIdentifier.bynu(elements[0]);
		for (int i = 1; i < elements.Count(); i++)
		{
			SerializableBase element = elements[i];
			if (element is Header)
			{
				options = Header.abwv(element);
			}
			else
			{
				context = ItemCollection.FromObject(element);
			}
		}
	}

	public CompositeSpec(KeyIdentifier target, Header options, ItemCollection context)
	{
		if (target == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188233713));
		}
		this.target = target;
		this.options = options;
		this.context = context;
	}

	public static CompositeSpec FromObject(object source)
	{
		if (source is CompositeSpec)
		{
			return (CompositeSpec)source;
		}
		if (source is ElementSet)
		{
			return new CompositeSpec((ElementSet)source);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(source), StringPool.Lookup(-188233712));
	}

	public KeyIdentifier GetTarget()
	{
		return target;
	}

	public Header GetOptions()
	{
		return options;
	}

	public ItemCollection GetContext()
	{
		return context;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection(new SerializableBase[] { target });
		collection.xha(new SerializableBase[] { options, context });
		return new DerSequence(collection);
	}
}
