/// <summary>
/// Base for token-matching rules, built from a pattern string by a new TokenFactory. Subclasses
/// decide matches and may supply a fallback node. IsEnabled decides whether ToDisplayString wraps
/// ToString() in fixed prefix and suffix strings.
/// </summary>
internal abstract class TokenRule
{
	internal abstract bool Matches(InputToken d);

	protected TokenRule()
	{
	}

	internal static TokenRule Parse(string pattern)
	{
		TokenFactory factory = new TokenFactory();
		return factory.ehmt(pattern);
	}

	internal virtual PelnelinNode CreateFallback(InputToken d)
	{
		return null;
	}

	internal string ToDisplayString()
	{
		if (!IsEnabled())
		{
			return ToString();
		}
		return jqq.cgza(1247083904) + ToString() + jqq.cgza(1247083896);
	}

	protected virtual bool IsEnabled()
	{
		return true;
	}
}
