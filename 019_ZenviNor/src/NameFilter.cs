/*
 * Holds a name filter that is either a wildcard or a list of included names. None of the shown
 * factories sets excluded names, so that list stays null.
 */
using System.Collections.Generic;

internal sealed partial class NameFilter
{
	private readonly bool isWildcard;

	private readonly IReadOnlyList<string> includedNames;

	private readonly IReadOnlyList<string> excludedNames;

	internal bool IsWildcard()
	{
		return isWildcard;
	}

	internal IReadOnlyList<string> GetIncludedNames()
	{
		return includedNames;
	}

	internal IReadOnlyList<string> GetExcludedNames()
	{
		return excludedNames;
	}

	internal static NameFilter CreateWildcard()
	{
		// A wildcard filter has null for both name lists.
		return new NameFilter(true, null, null);
	}

	internal static NameFilter CreateFromName(string name)
	{
		return new NameFilter(false, new string[1] { name }, null);
	}

	internal static NameFilter CreateFromNames(IEnumerable<string> names)
	{
		return new NameFilter(false, names, null);
	}
}
