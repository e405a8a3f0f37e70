/// <summary>
/// Resolves a name with a new TransformStringParser, returning that parser as the validator when it
/// accepts the name, else null and false.
/// </summary>
internal sealed class TextFormatHandler : AttributeResolver
{
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395260);
	}

	internal override bool TryResolve(string name, out NameValidator validator)
	{
		validator = null;
		TransformStringParser parser = new TransformStringParser();
		if (parser.IsValidName(name))
		{
			validator = parser;
			return true;
		}
		return false;
	}
}
