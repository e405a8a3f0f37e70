/// <summary>
/// Maps language ids to names and back, checking a few special cases first and otherwise deferring
/// to NJ; for ids, 127 means no match, which triggers the next fallback.
/// </summary>
internal static class LanguageCodeMap
{
	internal static string GetName(int languageId)
	{
		string text = GetSpecialName(languageId);
		if (MN.t(text))
		{
			return text;
		}
		text = NJ.m(languageId);
		return text;
	}

	internal static int GetId(string name)
	{
		int num = GetSpecialId(name);
		if (num != 127)
		{
			return num;
		}
		num = NJ.B(name);
		if (num == 127)
		{
			num = NJ.b(name.ToUpperInvariant());
		}
		return num;
	}

	private static string GetSpecialName(int languageId)
	{
		switch ((mJ)languageId)
		{
		case mJ.SpanishSpainTraditionalSort:
			return YFP.O(-745878710);
		case mJ.FrenchWestIndies:
			return YFP.O(-746543122);
		default:
			return string.Empty;
		}
	}

	private static int GetSpecialId(string name)
	{
		mJ result = mJ.InvariantCulture;
		// Only FrenchWestIndies maps back from a name here; SpanishSpainTraditionalSort has a
		// special name but no reverse entry.
		if (name.ToLowerInvariant() == YFP.O(-746543122))
		{
			result = mJ.FrenchWestIndies;
		}
		return (int)result;
	}
}
