/*
 * Wraps a mutable string that can be filled from another wrapper. Merge first takes the source's
 * target type, then copies text either from kind 10, another TextValue2, or from kind 7 through
 * GetValue8, and throws for any other kind.
 */
using System.Runtime.CompilerServices;

internal sealed class TextValue2 : ValueWrapper
{
	private string text;

	public string Value()
	{
		return text;
	}

	public void Value(string s)
	{
		text = s;
	}

	[SpecialName]
	public override object GetValue()
	{
		return this.Value();
	}

	[SpecialName]
	public override void SetValue(object value)
	{
		// A non-string argument throws InvalidCastException, while null passes through.
		this.Value((string)value);
	}

	public override ValueWrapper Merge(ValueWrapper p)
	{
		this.SetTargetType(p.GetTargetType());
		switch (p.GetKind())
		{
		default:
			throw new System.ArgumentOutOfRangeException();
		case 10:
			Value(((TextValue2)(object)p).Value());
			break;
		case 7:
			Value((string)((ValueHolder7)(object)p).GetValue8());
			break;
		}
		return this;
	}

	public override ValueWrapper Clone()
	{
		TextValue2 copy = new TextValue2();
		copy.Value(text);
		copy.SetTargetType(GetTargetType());
		return copy;
	}
}
