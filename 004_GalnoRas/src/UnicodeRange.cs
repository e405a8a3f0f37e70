/// <summary>
/// CSS unicode-range token holding a start and an end code point and, optionally, the source text
/// it was read from.
/// </summary>
internal struct UnicodeRange : ITokenProvider, IContentProvider3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly SubString source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int start;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int end;

	internal UnicodeRange(int start, int end, SubString source = null)
	{
		this.source = source;
		this.start = start;
		this.end = end;
	}

	public int GetStart()
	{
		return start;
	}

	public int GetEnd()
	{
		return end;
	}

	public SubString Source()
	{
		return source;
	}

	public CssTokenKind ValueKind()
	{
		return CssTokenKind.UnicodeRangeToken;
	}

	public override string ToString()
	{
		// Hex digits are uppercase and unpadded: (0x41, 0x41) prints U+41 and (0x41, 0x5A) prints
		// U+41-5A.
		if (start == end)
		{
			return "U+" + start.ToString("X");
		}
		return string.Format("U+{0}-{1}", start.ToString("X"), end.ToString("X"));
	}
}
