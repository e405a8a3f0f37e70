/*
 * Holds a CSS unicode-range token: start and end code points plus the source text view, reported
 * as CssTokenType.UnicodeRangeToken.
 */
using System;
using System.Diagnostics;

internal struct UnicodeRangeToken : IShapeProvider, ComponentValueBase
{
	internal UnicodeRangeToken(int start, int end, SubstringView range)
	{
		this.range = range;
		this.start = start;
		this.end = end;
	}

	public int Start()
	{
		return this.start;
	}

	public int End()
	{
		return this.end;
	}

	public SubstringView Range()
	{
		return this.range;
	}

	public CssTokenType Shape()
	{
		return CssTokenType.UnicodeRangeToken;
	}

	/// <summary>
	/// Prints in uppercase hexadecimal: start 0x41 and end 0x5A give "U+41-5A", while a single
	/// point 0x41 gives "U+41".
	/// </summary>
	public override string ToString()
	{
		if (this.start == this.end)
		{
			return "U+" + this.start.ToString("X");
		}
		return string.Format("U+{0}-{1}", this.start.ToString("X"), this.end.ToString("X"));
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SubstringView range;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int start;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int end;
}
