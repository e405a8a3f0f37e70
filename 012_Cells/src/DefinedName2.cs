/// <summary>
/// Holds a string taken from a FontSpec's tjc() at construction, plus prefix, suffix and alias
/// strings that stay null until set, each read and written through a method pair;
/// MatchesValueIgnoreCase compares another FontSpec's tjc() result with the stored value, ignoring
/// case.
/// </summary>
internal sealed class DefinedName2
{
	private string value;

	private string prefix;

	private string suffix;

	private string alias;

	internal DefinedName2(FontSpec source)
	{
		value = source.tjc();
	}

	internal string Value()
	{
		return value;
	}

	internal void Value(string newValue)
	{
		value = newValue;
	}

	internal string Prefix()
	{
		return prefix;
	}

	internal void Prefix(string newValue)
	{
		prefix = newValue;
	}

	internal string Suffix()
	{
		return suffix;
	}

	internal void Suffix(string newValue)
	{
		suffix = newValue;
	}

	internal string Alias()
	{
		return alias;
	}

	internal void Alias(string newValue)
	{
		alias = newValue;
	}

	internal bool MatchesValueIgnoreCase(FontSpec source)
	{
		return string.Compare(source.tjc(), value, ignoreCase: true) == 0;
	}
}
