/// <summary>
/// Picks a property source by the upper-cased name and returns its decoded text pairs, or null when
/// no source matches.
/// </summary>
internal static class DecoderSelector
{
	public static TextPair[] SelectDecoder(IfdEntry[] entries, string name)
	{
		PropertySourceBase source = CreateSource(entries, name);
		if (source != null)
		{
			return source.cSiFd();
		}
		return null;
	}

	private static PropertySourceBase CreateSource(IfdEntry[] entries, string name)
	{
		// Upper-casing the input makes the match case-insensitive. A name that matches neither
		// resource string yields null.
		string upperName = name.ToUpper();
		if (upperName == ResourceStrings.GetString(-1405866499))
		{
			return new StatusDecoder(entries);
		}
		if (upperName == ResourceStrings.GetString(-1405866751))
		{
			return new PropertyDescriptionBuilder(entries);
		}
		return null;
	}
}
