/// <summary>
/// Offers a fixed attribute name and resolves a name only when a fresh ClampedFraction accepts it,
/// returning that instance; otherwise the validator is null and the result false.
/// </summary>
internal sealed class ClassLookup : AttributeResolver
{
	internal override string GetAttributeName()
	{
		return "ZenviNor!#!created.by.aspose.cad";
	}

	internal override bool TryResolve(string name, out NameValidator validator)
	{
		validator = null;
		ClampedFraction candidate = new ClampedFraction();
		if (candidate.IsValidName(name))
		{
			validator = candidate;
			return true;
		}
		return false;
	}
}
