/*
 * Resolves attribute names by asking a new DoubleValueConverter whether it accepts each name, and
 * returns that converter as the validator when it does.
 */
using System.Runtime.CompilerServices;

internal sealed class ParserFactory : AttributeResolver
{
	[SpecialName]
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923394923);
	}

	internal override bool TryResolve(string name, out NameValidator validator)
	{
		validator = null;
		DoubleValueConverter converter = new DoubleValueConverter();
		if (converter.IsValidName(name))
		{
			validator = converter;
			return true;
		}
		return false;
	}
}
