/*
 * Holds two header operands and an optional item collection. It is built directly or from an
 * element set, and written back as a DER sequence of left, right and, through AddOptional, the
 * third.
 */
using System;

internal sealed class OperandPair3 : SerializableBase
{
	private readonly Header left;

	private readonly Header right;

	private readonly ItemCollection third;

	private OperandPair3(ElementSet elements)
	{
		left = Header.GetInstance((object)elements[0]);
		right = Header.GetInstance((object)elements[1]);
		// Only a set with more than two elements fills the third operand; otherwise it stays null.
		if (elements.Count() > 2)
		{
			third = ItemCollection.FromObject((object)elements[2]);
		}
	}

	public OperandPair3(Header left, Header right)
	{
		this.left = left;
		this.right = right;
		this.third = null;
	}

	public OperandPair3(Header left, Header right, ItemCollection third)
	{
		this.left = left;
		this.right = right;
		this.third = third;
	}

	public static OperandPair3 Parse(object value)
	{
		OperandPair3 result;
		if (value is OperandPair3)
		{
			result = (OperandPair3)value;
		}
		else if (value is ElementSet)
		{
			result = new OperandPair3((ElementSet)value);
		}
		else
		{
			// Anything other than a pair or an element set is rejected, with its type name in the
			// message.
			throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188232742));
		}
		return result;
	}

	public Header LeftOperand()
	{
		return this.left;
	}

	public Header RightOperand()
	{
		return this.right;
	}

	public ItemCollection ThirdOperand()
	{
		return this.third;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection(new SerializableBase[]
		{
			this.left,
			this.right
		});
		elements.AddOptional(new SerializableBase[]
		{
			this.third
		});
		return new DerSequence(elements);
	}
}
