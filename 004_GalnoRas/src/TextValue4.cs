/// <summary>
/// Element whose text defaults to its source substring's value unless given explicitly. SetText
/// rejects null but the constructors do not check, and HasText defers to
/// TextDirectionAlt.HasContent.
/// </summary>
internal sealed class TextValue4 : ElementBase5
{
	private string text;

	internal TextValue4(SubString source, ElementBase5 parent)
		: base(source, parent)
	{
		text = GetSource().GetValue();
	}

	internal TextValue4(SubString source, ElementBase5 parent, string value)
		: base(source, parent)
	{
		text = value;
	}

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException("value");
		}
		text = value;
	}

	public override string ToString()
	{
		return text;
	}

	internal bool HasText()
	{
		return TextDirectionAlt.HasContent(text);
	}
}
