/*
 * Wraps an ArgumentList of elements as an Element, built either from ItemElement values through
 * EnvelopeWriter or from an existing list; ToArray turns each stored element back into an
 * ItemElement.
 */
using System;

internal sealed class ItemSequence : Element
{
	// Fields
	private readonly ArgumentList elements;

	// Methods
	private ItemSequence(ArgumentList elements)
	{
		this.elements = elements;
	}

	public ItemSequence(params ItemElement[] items)
		: this(new EnvelopeWriter(items))
	{
	}

	/// <summary>
	/// An ItemSequence comes back as is; an ArgumentList is wrapped by reference, not copied;
	/// anything else throws ArgumentException.
	/// </summary>
	public static ItemSequence FromObject(object value)
	{
		if (value is ItemSequence)
		{
			return (ItemSequence)value;
		}

		if (value is ArgumentList)
		{
			return new ItemSequence((ArgumentList)value);
		}

		throw new ArgumentException(StringTable.GetString(-1670112802) + Constants2.GetTypeName(value), StringTable.GetString(-1670111827));
	}

	public ItemElement[] ToArray()
	{
		ItemElement[] result = new ItemElement[this.elements.GetCount()];
		for (int i = 0; i != result.Length; i++)
		{
			result[i] = ItemElement.FromElement(this.elements[i]);
		}
		return result;
	}

	public override ArgumentListBase GetCollection()
	{
		return this.elements;
	}
}
