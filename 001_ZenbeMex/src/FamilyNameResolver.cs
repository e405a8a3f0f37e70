/*
 * Looks up font family names by running an external process with a pattern built from the
 * requested name, style and request. It parses family names out of the process's text output and
 * caches them per requested name for the life of the instance, until ClearCache empties the cache.
 * FindMatch tries each returned family with the FontMatcher in order and takes the first font it
 * yields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System;

internal sealed class FamilyNameResolver
{
	public FamilyNameResolver()
	{
	}

	public bool HasFamilies()
	{
		// Probes with a fixed family name; the result is true only if that lookup yields at least
		// one family.
		var families = GetFamilies(StringTable.cgza(1247149746), FontStyle.Regular, null);
		return families != null && families.Length != 0;
	}

	public void ClearCache()
	{
		cache.Clear();
	}

	public Font2 FindMatch(string familyName, FontStyle style, FontRequest request, FontMatcher matcher)
	{
		var families = GetFamilies(familyName, style, request);
		if (families == null) return null;
		foreach (var family in families)
		{
			var font = matcher.bywg(family, style);
			if (font != null) return font;
		}
		return null;
	}

	private string[] GetFamilies(string familyName, FontStyle style, FontRequest request)
	{
		if (!TextUtilities.HasContent(familyName)) return null;
		// The cache is keyed by family name alone, so the style and request of the first
		// successful lookup decide the result for later calls with that name. Failed or empty
		// lookups are not cached and run the process again.
		if (cache.ContainsKey(familyName)) return cache[familyName];
		var pattern = BuildPattern(familyName, style, request);
		var response = ProcessRunner.ddkk(StringTable.cgza(1247149742),
			new[] {StringTable.cgza(1247149727), pattern});
		// Parsing goes ahead only when IsFatal() is true, Summary() is non-null and the summary
		// contains the marker text; any other outcome returns null.
		if (!response.IsFatal() || response.Summary() == null ||
		    !response.Summary().Contains(StringTable.cgza(1247032332))) return null;
		var families = ParseFamilies(response.Summary());
		if (families.Length == 0) return null;
		cache.Add(familyName, families);
		return families;
	}

	private static string[] ParseFamilies(string output)
	{
		var buffer = new System.Text.StringBuilder();
		var result = new List<string>();
		foreach (var line in output.Split(new[] {'\n'}))
		{
			var parts = line.Split(new[] {':'});
			// Only lines whose text before the first colon ends with the marker carry a family.
			// The shared buffer is reset for each such line.
			if (parts[0].EndsWith(StringTable.cgza(1247149718), StringComparison.Ordinal))
			{
				buffer.Length = 0;
				var value = parts[1].Trim();
				var family = ExtractQuoted(buffer, value);
				if (!string.IsNullOrEmpty(family)) result.Add(family);
			}
		}
		return result.ToArray();
	}

	private static string ExtractQuoted(System.Text.StringBuilder buffer, string value)
	{
		// Starts at index 1, skipping the first character, and copies up to the next double quote
		// or the end: "Mono Sans" gives Mono Sans, and an unclosed "Mono gives Mono.
		for (var i = 1; i < value.Length; i++)
		{
			var c = value[i];
			if (c == '"') break;
			buffer.Append(c);
		}
		return buffer.ToString();
	}

	private static string BuildPattern(string familyName, FontStyle style, FontRequest request)
	{
		var pattern = new System.Text.StringBuilder();
		pattern.Append(familyName);
		pattern.Append(StringTable.cgza(1247149699)).Append(style);
		if (request != null)
		{
			if (request.bsua() != 0) pattern.Append(StringTable.cgza(1247149693)).Append(request.bsua());
			// Both -1 and 0 count as unset for bstz(); the style is appended as its enum name.
			if (request.bstz() != -1 && request.bstz() != 0) pattern.Append(StringTable.cgza(1247149678)).Append(request.bstz());
		}
		return pattern.ToString();
	}

	private readonly Dictionary<string, string[]> cache = new Dictionary<string, string[]>();
}
