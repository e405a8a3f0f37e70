/// <summary>
/// Gives derived matchers two static checks on a drawing document. One tests whether the document's
/// type name, lowered, is one of ten resource strings. The other tests whether a key is present
/// with an expected value, compared ordinally and ignoring case. An absent key never matches.
/// </summary>
internal abstract class FormatMatcher : NamedObject
{
	protected static bool IsRecognizedFormat(IDrawingDocument document)
	{
		return NameTable2.KnownNames.IsKnownName(document.GetTypeName());
	}

	protected static bool HasAttributeValue(IDrawingDocument document, string key, string expectedValue)
	{
		if (!document.Contains(key))
		{
			return false;
		}
		string value = document.GetValue(key);
		// A null or empty expectation matches only a null or empty stored value. Example: expected
		// "" matches a stored "" or null, but not "x".
		if (string.IsNullOrEmpty(expectedValue))
		{
			return string.IsNullOrEmpty(value);
		}
		return expectedValue.Equals(value, System.StringComparison.OrdinalIgnoreCase);
	}

	protected static class NameTable2
	{
		public static class KnownNames
		{
			public static bool IsKnownName(string name)
			{
				// ToLowerInvariant throws on a null name, so callers must pass a type name.
				string text = name.ToLowerInvariant();
				if (!(ResourceStrings2.GetString(-923506240) == text))
				{
					// The candidates are tested in turn, and any single equality returns true.
					if (!(ResourceStrings2.GetString(-923354183) == text) && !(ResourceStrings2.GetString(-923506219) == text) && !(ResourceStrings2.GetString(-923393841) == text) && !(ResourceStrings2.GetString(-923506266) == text) && !(ResourceStrings2.GetString(-923506249) == text) && !(ResourceStrings2.GetString(-923506246) == text) && !(ResourceStrings2.GetString(-923506291) == text) && !(ResourceStrings2.GetString(-923506274) == text))
					{
						return ResourceStrings2.GetString(-923506335) == text;
					}
					return true;
				}
				return true;
			}
		}
	}
}
