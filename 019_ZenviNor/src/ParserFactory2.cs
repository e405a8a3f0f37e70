/// <summary>
/// Hands the definition to a new HexIntListParser; only when that parser accepts it is it returned
/// through the out value with true, otherwise null and false.
/// </summary>
internal sealed class ParserFactory2 : AttributeResolver
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395541);
	}

	internal override bool TryResolve(string definition, out NameValidator getObjectState)
	{
		getObjectState = null;
		HexIntListParser objectState = new HexIntListParser();
		if (objectState.IsValidName(definition))
		{
			getObjectState = objectState;
			return true;
		}

		return false;
	}
}
