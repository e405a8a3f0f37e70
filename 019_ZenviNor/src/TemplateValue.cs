/// <summary>
/// Keeps the replacement text from a setting line. IndexOf stores what follows the first '=',
/// trimmed, so " size = 12 " gives "12"; with no '=' it stores the whole trimmed text. IndexOf
/// always returns 0. ToString puts the text into a resource template.
/// </summary>
internal sealed class TemplateValue : NumericFormatBase
{
	private string replacementText;

	public override int IndexOf(string text)
	{
		replacementText = text.Substring(text.IndexOf('=') + 1).Trim();
		return 0;
	}

	public override void Accept(IDocumentState entity)
	{
	}

	public override string ToString()
	{
		return ResourceStrings2.GetString(-922803214).Replace(ResourceStrings2.GetString(-923331296), replacementText);
	}

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922803242);
	}

	public string GetReplacementText()
	{
		return replacementText;
	}

	public void SetReplacementText(string value)
	{
		replacementText = value;
	}

	public void AssignText(string text)
	{
		replacementText = text;
	}
}
