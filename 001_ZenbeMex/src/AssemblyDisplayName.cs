/// <summary>
/// Reads a name stored as 16-bit characters from a byte record, removes known suffixes from its end
/// and keeps the rest as a display name. Parse reads the byte count at offset 22 and the text from
/// offset 24. It returns null when the record is shorter than 24 bytes or nothing is left after
/// trimming.
/// </summary>
internal sealed class AssemblyDisplayName
{
	private readonly string name;

	private AssemblyDisplayName(string name)
	{
		this.name = name;
	}

	private static readonly string[] suffixes = new string[]
	{
		StringTable2.Lookup(-2076662080),
		StringTable2.Lookup(-2076662031),
		StringTable2.Lookup(-2076662035),
		StringTable2.Lookup(-2076681953)
	};

	internal static AssemblyDisplayName Parse(byte[] data, int offset, int length)
	{
		if (length < 24)
		{
			return null;
		}

		int byteCount = DocumentCompat.ReadUInt16At(data, offset + 22);
		// The count is capped at the bytes after the 24-byte header. For example, a count of 100
		// in a 30-byte record reads only 6 bytes, which is three characters.
		byteCount = System.Math.Min(byteCount, length - 24);
		System.Text.StringBuilder builder;
		builder = new System.Text.StringBuilder();
		int position;
		char ch;
		// An odd trailing byte is ignored, and a zero character ends the text early.
		for (position = 0; position + 1 < byteCount; position += 2)
		{
			ch = (char)DocumentCompat.ReadUInt16At(data, offset + 24 + position);
			if (ch == 0)
			{
				break;
			}

			builder.Append(ch);
		}

		string trimmed;
		trimmed = TrimSuffixes(builder.ToString());
		return (trimmed.Length <= 0) 
			? null 
			: new AssemblyDisplayName(trimmed);
	}

	private static string TrimSuffixes(string text)
	{
		text = text.Trim();
		bool changed = true;
		// The loop repeats until no suffix matches, so stacked suffixes are all removed. A suffix
		// that equals the whole text is kept, because the text must be longer than the suffix.
		while (changed)
		{
			changed = false;
			foreach (string suffix in suffixes)
			{
				if (text.Length > suffix.Length && text.EndsWith(suffix, System.StringComparison.OrdinalIgnoreCase))
				{
					text = text.Substring(0, text.Length - suffix.Length).TrimEnd();
					changed = true;
				}
			}
		}

		return text;
	}

	internal string GetName()
	{
		return name;
	}
}
