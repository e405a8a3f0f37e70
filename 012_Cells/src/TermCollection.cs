/*
 * Wraps an ElementSet, either one passed in or a DerSequence built from IdentifiedValue items.
 * FromObject returns a TermCollection unchanged and wraps an ElementSet. Anything else throws an
 * ArgumentException that names the object's type. GetIdentity returns the wrapped set.
 */
using System;

internal sealed class TermCollection : SerializableBase
{
	private readonly ElementSet elements;

	private TermCollection(ElementSet elements)
	{
		this.elements = elements;
	}

	public TermCollection(params IdentifiedValue[] values)
	{
		elements = new DerSequence(values);
	}

	public static TermCollection FromObject(object obj)
	{
		if (obj is TermCollection)
			return (TermCollection)obj;
		if (obj is ElementSet)
			return new TermCollection((ElementSet)obj);
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188233499));
	}

	public IdentifiedValue[] ToArray()
	{
		// Each element is parsed back into an IdentifiedValue by index, in order.
		IdentifiedValue[] result = new IdentifiedValue[elements.Count()];
		for (int i = 0; i != result.Length; i++)
		{
			result[i] = IdentifiedValue.Parse(elements[i]);
		}
		return result;
	}

	public override Asn1Object GetIdentity()
	{
		return elements;
	}
}
