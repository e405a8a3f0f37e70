/// <summary>
/// Yields a new KeywordValidator only when it accepts the text as a name; otherwise resolved is
/// null and false is returned.
/// </summary>
internal sealed class KeywordRule : AttributeResolver
{
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923394962);
	}
	internal override bool TryResolve(string text, out NameValidator resolved)
	{
		resolved = null;
		KeywordValidator validator = new KeywordValidator();
		if (validator.IsValidName(text))
		{
			resolved = validator;
			return true;
		}
		return false;
	}
}
