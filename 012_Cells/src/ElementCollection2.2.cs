/*
 * Wraps an ElementSet of encoded entries. One constructor builds it as a DerSequence from
 * DataEntry values, and Wrap adopts an existing instance or a raw ElementSet. GetElements converts
 * each stored element back through DataEntry.yls, and GetIdentity hands out the same underlying
 * set.
 */
using System;

internal sealed class ElementCollection2 : SerializableBase
{
	private ElementCollection2(ElementSet elements)
	{
		this.elements = elements;
	}

	public ElementCollection2(params DataEntry[] entries)
	{
		this.elements = new DerSequence((SerializableBase[])entries);
	}

	public static ElementCollection2 Wrap(object value)
	{
		// Any other type, null included, reaches the ArgumentException.
		bool flag = value is ElementCollection2;
		ElementCollection2 result;
		if (flag)
		{
			result = (ElementCollection2)value;
		}
		else
		{
			bool flag2 = value is ElementSet;
			if (flag2)
			{
				return new ElementCollection2((ElementSet)value);
			}
			throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188235748));
		}
		return result;
	}

	public DataEntry[] GetElements()
	{
		DataEntry[] array = new DataEntry[this.elements.Count()];
		int i = 0;
		while (i != array.Length)
		{
			array[i] = DataEntry.yls(this.elements[i]);
			i++;
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		return this.elements;
	}

	private readonly ElementSet elements;
}
