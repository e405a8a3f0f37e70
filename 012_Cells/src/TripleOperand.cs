/*
 * Holds three operands taken from the first three elements of an element set, each wrapped as a
 * KeyWrapper, and ignores any further elements. FromObject returns an existing instance unchanged,
 * builds one from an ElementSet, and throws ArgumentException naming the type for anything else.
 * GetIdentity encodes the three operands as a DER sequence in first, second, third order.
 */
using System;

internal sealed class TripleOperand : SerializableBase
{
	private readonly KeyWrapper first;

	private readonly KeyWrapper second;

	private readonly KeyWrapper third;

	private TripleOperand(ElementSet a)
	{
		this.first = KeyWrapper.Wrap(a[0]);
		this.second = KeyWrapper.Wrap(a[1]);
		this.third = KeyWrapper.Wrap(a[2]);
	}

	public static TripleOperand FromObject(object a)
	{
		if (a is TripleOperand)
		{
			return (TripleOperand)a;
		}
		if (a is ElementSet)
		{
			return new TripleOperand((ElementSet)a);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188222289));
	}

	public KeyWrapper GetFirstOperand()
	{
		return this.first;
	}

	public KeyWrapper GetSecondOperand()
	{
		return this.second;
	}

	public KeyWrapper GetThirdOperand()
	{
		return this.third;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[3];
		array[0] = this.first;
		array[1] = this.second;
		array[2] = this.third;
		return new DerSequence(array);
	}
}
