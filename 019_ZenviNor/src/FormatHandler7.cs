/// <summary>
/// Resolves names to a numeric-string validator: TryResolve accepts a name only when
/// NumericStringValidator.IsValidName approves it.
/// </summary>
internal sealed class FormatHandler7 : AttributeResolver
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395109);
	}

	internal override bool TryResolve(string name, out NameValidator validator)
	{
		validator = null;
		// A new validator is made on each call, and when the name is rejected the out value stays
		// null.
		NumericStringValidator numericValidator = new NumericStringValidator();
		if (numericValidator.IsValidName(name))
		{
			validator = numericValidator;
			return true;
		}
		return false;
	}
}
