/*
 * Reads and writes an ASN.1 structure made of a key identifier followed by up to three tagged
 * optional parts: a principal key, a set of member keys and a set of extra items. Parse returns an
 * existing instance as is or builds one from an element set. The Get accessors convert the stored
 * sets into typed arrays on each call. GetIdentity rebuilds a DER sequence using the same tag
 * numbers the constructor reads.
 */
using System;

internal sealed class ExtensionBlock : SerializableBase
{
	private readonly KeyIdentifier header;

	private readonly KeyWrapper principal;

	private readonly ElementSet members;

	private readonly ElementSet extras;

	private ExtensionBlock(ElementSet elements)
	{
		header = KeyIdentifier.GetInstance(elements[0]);
		// Each element after the header is routed by its GetCount value; a repeated tag overwrites
		// the earlier field, and a value other than 0, 1 or 2 throws.
		for (int i = 1; i < elements.Count(); i++)
		{
			Source source = Source.Cast(elements[i]);
			switch (source.GetCount())
			{
			case 0:
				principal = KeyWrapper.Wrap(source.GetInner());
				break;
			case 1:
				members = ElementSet.FromObject(source.GetInner());
				break;
			case 2:
				extras = ElementSet.FromObject(source.GetInner());
				break;
			default:
				throw new ArgumentException(StringPool.Lookup(-188233532) + source.GetCount(), StringPool.Lookup(-188233511));
			}
		}
	}

	public static ExtensionBlock Parse(object value)
	{
		if (value is ExtensionBlock)
		{
			return (ExtensionBlock)value;
		}
		if (value is ElementSet)
		{
			return new ExtensionBlock((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188233566));
	}

	public KeyIdentifier GetHeader()
	{
		return header;
	}

	public KeyWrapper GetPrincipal()
	{
		return principal;
	}

	public KeyWrapper[] GetMembers()
	{
		// Returns null rather than an empty array when the members part was absent.
		if (members == null)
		{
			return null;
		}
		KeyWrapper[] array = new KeyWrapper[members.Count()];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = KeyWrapper.Wrap(members[i]);
		}
		return array;
	}

	public SecondaryItem[] GetExtras()
	{
		if (extras == null)
		{
			return null;
		}
		SecondaryItem[] array = new SecondaryItem[extras.Count()];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = SecondaryItem.GetInstance(extras[i]);
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] obj = new SerializableBase[1];
		obj[0] = header;
		ElementCollection collection = new ElementCollection(obj);
		// Tags 0, 1 and 2 match the cases in the constructor.
		collection.AddOptional(true, 0, principal);
		collection.AddOptional(true, 1, members);
		collection.AddOptional(true, 2, extras);
		return new DerSequence(collection);
	}
}
