/*
 * Wraps a sequence of Attribute2 values as an ASN.1 object. It can be built from an array, from an
 * enumerable that IsAllOfType must accept, or from an element set through Wrap. The element-set
 * constructor converts each member with Attribute2.GetInstance, so an unconvertible member makes
 * construction fail, and then keeps the set itself. ToArray converts every element again on each
 * call.
 */
using System.Runtime.CompilerServices;

internal sealed class RecordSet : SerializableBase
{
	private readonly ElementSet elements;

	private RecordSet(ElementSet set)
	{
		if (set == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(
															-188340412));
		}
		foreach (object item in set)
		{
			Attribute2.GetInstance(((SerializableBase)item).GetIdentity());
		}
		elements = set;
	}

	public RecordSet(params Attribute2[] attributes)
	{
		if (attributes == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(
															-188340407));
		}
		// Array covariance lets the Attribute2 array be passed as SerializableBase items.
		SerializableBase[] items = attributes;
		elements = new DerSequence(items);
	}

	public RecordSet(System.Collections.IEnumerable attributes)
	{
		if (attributes == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(
															-188340398));
		}
		if (!ReaderHelper.IsAllOfType(attributes, typeof(Attribute2)))
		{
			throw new System.ArgumentException(StringPool.Lookup(
													-188340441), StringPool.Lookup(
													-188340470));
		}
		elements = new DerSequence(ElementCollection.FromEnumerable(attributes));
	}

	public static RecordSet Wrap(object obj)
	{
		// A null argument comes back as null rather than throwing.
		if (obj == null || obj is RecordSet)
		{
			return (RecordSet)obj;
		}
		if (obj is ElementSet)
		{
			return new RecordSet((ElementSet)obj);
		}
		throw new System.ArgumentException(StringPool.Lookup(
													-188340449) + StreamUtil.GetTypeName(obj), StringPool.Lookup(
													-188340272));
	}

	public Attribute2[] ToArray()
	{
		Attribute2[] result = new Attribute2[elements.Count()];
		for (int i = 0; i < elements.Count(); i++)
		{
			result[i] = Attribute2.GetInstance(elements[i].GetIdentity());
		}
		return result;
	}

	public override Asn1Object GetIdentity()
	{
		return elements;
	}
}
