/*
 * Keeps static flag tables of 256 entries, indexed by byte value, that the static constructor
 * fills once from the byte lists below. Callers use them to classify single bytes and to skip
 * whitespace in a stream or in a buffered line. The delimiter table is the union of the whitespace
 * list and the delimiter list, so every whitespace byte also counts as a separator. The
 * identifier-start table comes from two contiguous ranges plus two single bytes rather than from a
 * list.
 */
using Aspose.PSD;

internal sealed class TokenCharTables
{
	static TokenCharTables()
	{
		foreach (byte b in white_spaces_tab)
		{
			isWhiteSpace[b] = true;
		}
		foreach (byte b in white_spaces)
		{
			isWhiteSpace_lf_cr[b] = true;
		}
		foreach (byte b in digits)
		{
			isDigit[b] = true;
		}
		foreach (byte b in hex_digits)
		{
			isHex[b] = true;
		}
		for (int i = 65; i <= 90; i++)
		{
			isRegular[i] = true;
		}
		for (int i = 97; i <= 122; i++)
		{
			isRegular[i] = true;
		}
		isRegular[95] = true;
		isRegular[42] = true;
		foreach (byte b in white_spaces_tab)
		{
			isDelimiter[b] = true;
		}
		foreach (byte b in delimiters)
		{
			isDelimiter[b] = true;
		}
	}

	public TokenCharTables()
	{
	}

	/// <summary>
	/// Reads one byte at a time. At the first byte that is not whitespace it restores Position to
	/// just before that byte and returns, so the next read sees it. The loop ends without rewinding
	/// once CanRead is false.
	/// </summary>
	public void SkipWhitespace(StreamContainer stream)
	{
		while (stream.CanRead)
		{
			long position = stream.Position;
			byte b = (byte)stream.ReadByte();
			bool flag = !TokenCharTables.isWhiteSpace[b];
			if (flag)
			{
				stream.Position = position;
				return;
			}
		}
	}

	/// <summary>
	/// Same as SkipWhitespace, but it skips only bytes from the two-entry list, so any other
	/// whitespace stops it.
	/// </summary>
	public void SkipNewlines(StreamContainer stream)
	{
		while (stream.CanRead)
		{
			long position = stream.Position;
			byte b = (byte)stream.ReadByte();
			bool flag = !TokenCharTables.isWhiteSpace_lf_cr[b];
			if (flag)
			{
				stream.Position = position;
				return;
			}
		}
	}

	/// <summary>
	/// Does nothing for a null reader or a null current line. Otherwise it advances the line
	/// position past whitespace and stops at the line's end without moving to another line.
	/// </summary>
	public void SkipWhitespaceBuffered(StreamLineReader stream)
	{
		bool flag = stream == null || stream.GetCurrentLine() == null;
		if (!flag)
		{
			while (stream.GetLinePosition() < stream.GetCurrentLine().Length && TokenCharTables.isWhiteSpace[stream.GetCurrentLine()[stream.GetLinePosition()]])
			{
				stream.SetLinePosition(stream.GetLinePosition() + 1);
			}
		}
	}

	/// <summary>
	/// A byte index is always within the 256-entry tables, so these lookups cannot go out of range.
	/// </summary>
	public bool IsSeparatorByte(byte c)
	{
		return TokenCharTables.isDelimiter[(int)c];
	}

	public bool IsIdentifierStartByte(byte c)
	{
		return TokenCharTables.isRegular[(int)c];
	}

	public bool IsNumericByte(byte c)
	{
		return TokenCharTables.isDigit[(int)c];
	}

	public bool IsHexDigitByte(byte c)
	{
		return TokenCharTables.isHex[(int)c];
	}

	private static readonly byte[] white_spaces_tab = new byte[]
	{
		0,
		9,
		10,
		12,
		13,
		32
	};

	private static readonly byte[] white_spaces = new byte[]
	{
		10,
		13
	};

	private static readonly byte[] digits = new byte[]
	{
		48,
		49,
		50,
		51,
		52,
		53,
		54,
		55,
		56,
		57,
		45,
		46
	};

	private static readonly byte[] delimiters = new byte[]
	{
		40,
		41,
		60,
		62,
		91,
		93,
		123,
		125,
		47,
		37
	};

	private static readonly byte[] hex_digits = new byte[]
	{
		48,
		49,
		50,
		51,
		52,
		53,
		54,
		55,
		56,
		57,
		65,
		66,
		67,
		68,
		69,
		70,
		97,
		98,
		99,
		100,
		101,
		102
	};

	private static readonly bool[] isWhiteSpace = new bool[256];

	private static readonly bool[] isRegular = new bool[256];

	private static readonly bool[] isDelimiter = new bool[256];

	private static readonly bool[] isDigit = new bool[256];

	private static readonly bool[] isHex = new bool[256];

	private static readonly bool[] isWhiteSpace_lf_cr = new bool[256];
}
