/// <summary>
/// Exposes fixed messages fetched from the string table by numeric key, looked up anew on each
/// call; FormatLabel and FormatTitle also insert one caller value into their template with
/// string.Format.
/// </summary>
internal static class ErrorMessages
{
	public static string FormatLabel(string value)
	{
		// string.Format throws FormatException if the looked-up template refers to a placeholder
		// beyond {0}.
		return string.Format(StringTable.Lookup(678670682), value);
	}

	public static string GetLabel()
	{
		return StringTable.Lookup(678670515);
	}

	public static string GetTitle()
	{
		return StringTable.Lookup(678670564);
	}

	public static string GetDescription()
	{
		return StringTable.Lookup(678670548);
	}

	public static string GetHeader()
	{
		return StringTable.Lookup(678670361);
	}

	public static string GetFooter()
	{
		return StringTable.Lookup(678670427);
	}

	public static string GetWarning()
	{
		return StringTable.Lookup(678672258);
	}

	public static string GetNote()
	{
		return StringTable.Lookup(678672352);
	}

	public static string GetPrompt()
	{
		return StringTable.Lookup(678672136);
	}

	public static string FormatTitle(string value)
	{
		return string.Format(StringTable.Lookup(678672216), value);
	}

	public static string GetCaption()
	{
		return StringTable.Lookup(678672019);
	}

	public static string GetHint()
	{
		return StringTable.Lookup(678671924);
	}

	public static string GetMessage()
	{
		return StringTable.Lookup(678671753);
	}

	public static string GetSuffix()
	{
		return StringTable.Lookup(678671661);
	}

	public static string GetPrefix()
	{
		return StringTable.Lookup(678671627);
	}
}
