/// <summary>
/// Formats a message from a stored template, and falls back to the name string when no template is
/// set.
/// </summary>
internal sealed class MessageTemplate : NumericFormatBase
{
	private string template;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922801178);
	}

	public override int IndexOf(string text)
	{
		// Keeps the whole text as the template and always reports position 0.
		template = text;
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-922801591);
		string text;
		if (!string.IsNullOrEmpty(template))
		{
			text = template;
		}
		else
		{
			text = ResourceStrings2.GetString(-922801178);
		}
		return string.Format(format, text);
	}
}
