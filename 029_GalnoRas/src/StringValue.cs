/*
 * Holds a string payload for a value node of kind 10. It exposes the string through the untyped
 * Value21 and SetValue3 accessors and copies it, with flags, from other nodes or into clones.
 */
using System;

internal sealed class StringValue : ValueNode
{
	private string text;

	public StringValue()
		: base(10)
	{
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public override object Value21()
	{
		return GetText();
	}

	public override void SetValue3(object value)
	{
		SetText((string)value);
	}

	public override ValueNode CopyFrom(ValueNode source)
	{
		// Flags are copied before the kind check, so a source of any kind other than 7 or 10
		// throws after this node's flags have already changed.
		base.SetFlags(source.GetFlags());
		switch (source.GetKind())
		{
		case 7:
			SetText((string)((ObjectValue)source).GetValue());
			break;
		case 10:
			SetText(((StringValue)source).GetText());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override ValueNode Clone()
	{
		StringValue clone = new StringValue();
		clone.SetText(text);
		clone.SetFlags(GetFlags());
		return clone;
	}
}
