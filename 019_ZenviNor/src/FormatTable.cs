/*
 * Builds, once in the static constructor, a fixed table of 35 label entries, each pairing a
 * primary and a secondary resource string with a format category, and lets callers look an entry
 * up by its primary text. FindFormat compares case-insensitively after trimming and returns the
 * first match. When nothing matches it falls back to a freshly built Unknown entry instead of
 * failing, so callers always get an entry back for non-null input.
 */
using System;

internal static class FormatTable
{
	/// <summary>
	/// Ordered by category: 4 Basic, 20 Standard, 4 Extended, 2 Legacy, then one each of Special,
	/// Custom and Compound, and 2 External; several entries reuse the same secondary string.
	/// </summary>
	private static readonly LabelEntry[] entries;

	static FormatTable()
	{
		// Because lookup returns the first match, if two primary strings compared equal after
		// uppercasing, the later entry could never be found.
		entries = new LabelEntry[35]
		{
			CreateEntry(ResourceStrings2.GetString(-923560374), ResourceStrings2.GetString(-923560414), FormatCategory.Basic),
			CreateEntry(ResourceStrings2.GetString(-923560391), ResourceStrings2.GetString(-923560417), FormatCategory.Basic),
			CreateEntry(ResourceStrings2.GetString(-923559937), ResourceStrings2.GetString(-923559982), FormatCategory.Basic),
			CreateEntry(ResourceStrings2.GetString(-923560008), ResourceStrings2.GetString(-923560034), FormatCategory.Basic),
			CreateEntry(ResourceStrings2.GetString(-923560080), ResourceStrings2.GetString(-923560414), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923560109), ResourceStrings2.GetString(-923560414), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923560138), ResourceStrings2.GetString(-923560183), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555597), ResourceStrings2.GetString(-923555626), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555691), ResourceStrings2.GetString(-923555736), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555785), ResourceStrings2.GetString(-923555830), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555383), ResourceStrings2.GetString(-923555412), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555477), ResourceStrings2.GetString(-923555506), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555526), ResourceStrings2.GetString(-923555555), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555127), ResourceStrings2.GetString(-923555156), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555226), ResourceStrings2.GetString(-923555207), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555277), ResourceStrings2.GetString(-923555306), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554858), ResourceStrings2.GetString(-923554903), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554967), ResourceStrings2.GetString(-923554996), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923555058), ResourceStrings2.GetString(-923554591), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554653), ResourceStrings2.GetString(-923554682), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554700), ResourceStrings2.GetString(-923554729), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554811), ResourceStrings2.GetString(-923554792), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554436), ResourceStrings2.GetString(-923554465), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554554), ResourceStrings2.GetString(-923554535), FormatCategory.Standard),
			CreateEntry(ResourceStrings2.GetString(-923554094), ResourceStrings2.GetString(-923554123), FormatCategory.Extended),
			CreateEntry(ResourceStrings2.GetString(-923554205), ResourceStrings2.GetString(-923554234), FormatCategory.Extended),
			CreateEntry(ResourceStrings2.GetString(-923554268), ResourceStrings2.GetString(-923554297), FormatCategory.Extended),
			CreateEntry(ResourceStrings2.GetString(-923553841), ResourceStrings2.GetString(-923553886), FormatCategory.Extended),
			CreateEntry(ResourceStrings2.GetString(-923553894), ResourceStrings2.GetString(-923553923), FormatCategory.Legacy),
			CreateEntry(ResourceStrings2.GetString(-923553961), ResourceStrings2.GetString(-923554006), FormatCategory.Legacy),
			CreateEntry(ResourceStrings2.GetString(-923554036), ResourceStrings2.GetString(-923557662), FormatCategory.Special),
			CreateEntry(ResourceStrings2.GetString(-923557633), ResourceStrings2.GetString(-923557677), FormatCategory.Custom),
			CreateEntry(ResourceStrings2.GetString(-923557711), ResourceStrings2.GetString(-923557741), FormatCategory.Compound),
			CreateEntry(ResourceStrings2.GetString(-923557761), ResourceStrings2.GetString(-923557807), FormatCategory.External),
			CreateEntry(ResourceStrings2.GetString(-923557887), ResourceStrings2.GetString(-923557405), FormatCategory.External)
		};
	}

	/// <summary>
	/// Central factory used both for the table and for the not-found result, so every entry is
	/// filled the same way through its three setters.
	/// </summary>
	private static LabelEntry CreateEntry(string primaryText, string secondaryText, FormatCategory category)
	{
		LabelEntry entry = default(LabelEntry);
		entry.SetPrimaryText(primaryText);
		entry.SetSecondaryText(secondaryText);
		entry.SetDataValue(category);
		return entry;
	}

	/// <summary>
	/// A null argument throws at Trim before any search, since nothing checks it.
	/// </summary>
	public static LabelEntry FindFormat(string a)
	{
		// Only the argument is trimmed; stored primary texts are uppercased but not trimmed, so
		// one with surrounding spaces would never match. ToUpper here uses the current culture.
		a = a.Trim().ToUpper();
		LabelEntry[] array = entries;
		foreach (LabelEntry entry in array)
		{
			// Example: input " abc " becomes "ABC" and matches a stored primary text of "Abc".
			if (entry.GetPrimaryText().ToUpper() == a)
			{
				return entry;
			}
		}
		// Built anew on each miss with the Unknown category, so callers can test the category
		// rather than checking for null.
		return CreateEntry(ResourceStrings2.GetString(-923272654), ResourceStrings2.GetString(-923331501), FormatCategory.Unknown);
	}
}
