/// <summary>
/// Text-kind descriptor carrying one string, returned as given.
/// </summary>
internal sealed class TextValue : NamedDescriptor
{
	private readonly string text;

	internal TextValue(string text)
		: base(DescriptorInfo.Text)
	{
		this.text = text;
	}

	internal string GetText()
	{
		return text;
	}
}
