/*
 * A named filter that matches only when the config's name equals a fixed string, ignoring case,
 * and both a pattern key and a value key hold non-empty text.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class PatternExclusionRule : ReservedNameFilterBase
{
	public PatternExclusionRule() : base(StringTable.GetString(1522945718))
	{
	}

	public override bool Matches(IScopedConfig config, string name)
	{
		if (!StringTable.GetString(1522945925).Equals(config.GetName6(), StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		if (!config.HasKey2(StringTable.GetString(1522945700)))
		{
			return false;
		}
		string pattern = config.GetValue(StringTable.GetString(1522945700));
		if (string.IsNullOrEmpty(pattern))
		{
			return false;
		}
		if (!config.HasKey2(StringTable.GetString(1522930929)))
		{
			return false;
		}
		string value = config.GetValue(StringTable.GetString(1522930929));
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		try
		{
			// The match is inverted, so a value the pattern does not match counts as a hit. A
			// pattern that fails to build returns false.
			return !new Regex(pattern).Match(value).Success;
		}
		catch
		{
			return false;
		}
	}
}
