/// <summary>
/// Resolves text with a new FlagValueParser. When IsValidName accepts the text, it returns that
/// parser as the validator; otherwise it returns null and false.
/// </summary>
internal abstract class ResolverBase : AttributeResolver
{
	internal override bool TryResolve(string text, out NameValidator validator)
	{
		validator = null;
		FlagValueParser parser = new FlagValueParser();
		if (parser.IsValidName(text))
		{
			validator = parser;
			return true;
		}
		return false;
	}
}
