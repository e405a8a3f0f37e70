/*
 * Wraps an ASN.1 element set whose items are themselves sets and exposes it as a jagged array of
 * Header rows. FromObject passes an existing instance through, wraps an ElementSet, and otherwise
 * throws ArgumentException naming the type. GetIdentity returns the wrapped set unchanged.
 */
using System;

internal sealed class ValueMatrix : SerializableBase
{
	private ValueMatrix(ElementSet elements)
	{
		this.elements = elements;
	}

	public static ValueMatrix FromObject(object value)
	{
		if (value is ValueMatrix)
		{
			return (ValueMatrix)value;
		}
		if (value is ElementSet)
		{
			return new ValueMatrix((ElementSet)value);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188232785));
	}

	/// <summary>
	/// Each outer element is cast to ElementSet, so an element that is not a set throws
	/// InvalidCastException. Rows keep their own lengths, so the result may be ragged.
	/// </summary>
	public Header[][] ToMatrix()
	{
		var array = new Header[this.elements.Count()][];
		for (var i = 0; i != array.Length; i++)
		{
			array[i] = ValueMatrix.ToRow((ElementSet)this.elements[i]);
		}
		return array;
	}

	private static Header[] ToRow(ElementSet set)
	{
		var array = new Header[set.Count()];
		for (var i = 0; i != array.Length; i++)
		{
			array[i] = Header.abwv(set[i]);
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		return this.elements;
	}

	private readonly ElementSet elements;
}
