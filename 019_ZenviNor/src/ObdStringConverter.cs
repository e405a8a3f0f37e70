/// <summary>
/// Maps the two sort orders to and from two fixed strings. Encode throws ArgumentException for any
/// other enum value. TryParse lowercases the input before comparing it. An unmatched string throws
/// ArgumentException rather than returning false, so the method returns true whenever it returns.
/// </summary>
internal sealed class ObdStringConverter : EnumConverterBase<DeclarationHeader.SortOrder>
{
	public override string Encode(DeclarationHeader.SortOrder value)
	{
		if (value == DeclarationHeader.SortOrder.Descending)
		{
			return ResourceStrings2.GetString(-923520588);
		}
		if (value == DeclarationHeader.SortOrder.Ascending)
		{
			return ResourceStrings2.GetString(-923437499);
		}
		throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	public override bool TryParse(string text, out DeclarationHeader.SortOrder result)
	{
		string lowered = text.ToLower();
		if (!(lowered == ResourceStrings2.GetString(-923520588)))
		{
			if (!(lowered == ResourceStrings2.GetString(-923437499)))
			{
				throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
			}
			result = DeclarationHeader.SortOrder.Ascending;
		}
		else
		{
			result = DeclarationHeader.SortOrder.Descending;
		}
		return true;
	}
}
