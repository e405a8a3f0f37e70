/// <summary>
/// Matches a recognized document with the required attribute value and an integer main parameter,
/// but only when that integer falls outside an optional range. Missing or non-integer bounds
/// default to int.MinValue and int.MaxValue. With bounds 5 and 10, values 12 and 3 match while 7
/// does not. With no bounds, nothing matches.
/// </summary>
internal sealed class RangeParameterValidator : FormatMatcher
{
	public override bool Matches(IDrawingDocument document, string name)
	{
		if (!FormatMatcher.IsRecognizedFormat(document))
		{
			return false;
		}
		if (!FormatMatcher.HasAttributeValue(document, ResourceStrings2.GetString(-923391442), ResourceStrings2.GetString(-923531443)))
		{
			return false;
		}
		if (!document.Contains(ResourceStrings2.GetString(-923334613)))
		{
			return false;
		}
		int result;
		if (!int.TryParse(document.GetValue(ResourceStrings2.GetString(-923334613)), out result))
		{
			return false;
		}
		int result2;
		if (document.Contains(ResourceStrings2.GetString(-923359625)))
		{
			if (!int.TryParse(document.GetValue(ResourceStrings2.GetString(-923359625)), out result2))
			{
				result2 = int.MinValue;
			}
		}
		else
		{
			result2 = int.MinValue;
		}
		int result3;
		if (document.Contains(ResourceStrings2.GetString(-923359647)))
		{
			if (!int.TryParse(document.GetValue(ResourceStrings2.GetString(-923359647)), out result3))
			{
				result3 = int.MaxValue;
			}
		}
		else
		{
			result3 = int.MaxValue;
		}
		if (result >= result2)
		{
			return result3 < result;
		}
		return true;
	}
}
