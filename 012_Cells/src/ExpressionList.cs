/*
 * Wraps an ElementSet, either built as a DerSequence from an amm array or taken as given, and
 * returns it as its identity.
 */
using System;
internal sealed class ExpressionList : SerializableBase
{
	private readonly ElementSet elements;

	private ExpressionList(ElementSet elements)
	{
		this.elements = elements;
	}

	public ExpressionList(amm[] items)
	{
		elements = new DerSequence(items);
	}

	/// <summary>
	/// Returns an ExpressionList unchanged and wraps an ElementSet; any other value throws
	/// ArgumentException with the value's type appended to the message.
	/// </summary>
	public static ExpressionList FromObject(object value)
	{
		if (value is ExpressionList)
		{
			return (ExpressionList)value;
		}
		if (value is ElementSet)
		{
			return new ExpressionList((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188303209));
	}

	public amm[] ToArray()
	{
		amm[] array = new amm[elements.Count()];
		for (int i = 0; i < elements.Count(); i++)
		{
			array[i] = amm.ucn(elements[i]);
		}
		return array;
	}

	public override Asn1Object GetIdentity()
	{
		return elements;
	}
}
