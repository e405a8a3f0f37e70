/*
 * Stores a string for a ValueNode2 built with base value 10. ApplyNode takes the text from a node
 * whose pxo() is 7 or 10, and Clone copies both the text and the aqtz() value.
 */
using System;

internal sealed class StringValueItem : ValueNode2
{
	private string value;

	public StringValueItem() : base(10)
	{
	}

	public string GetText()
	{
		return value;
	}

	public void SetText(string value)
	{
		this.value = value;
	}

	public override object ApplyValue
	{
		get
		{
			return GetText();
		}
		set
		{
			SetText((string)value);
		}
	}

	public override ValueNode2 ApplyNode(ValueNode2 value)
	{
		// The aqtz() value is copied before the switch, so it changes even when an unsupported
		// node then throws.
		pxo(value.aqtz());
		switch (value.pxo())
		{
		case 7:
			SetText((string)((ValueNode)value).StoredValue);
			break;
		case 10:
			SetText(((StringValueItem)value).GetText());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override ValueNode2 Clone()
	{
		StringValueItem stringValueItem = new StringValueItem();
		stringValueItem.SetText(value);
		stringValueItem.pxo(aqtz());
		return stringValueItem;
	}
}
