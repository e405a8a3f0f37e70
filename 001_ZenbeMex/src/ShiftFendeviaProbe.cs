/// <summary>
/// Scores Shift_FENDEVIA by counting occurrences of a fixed set of frequent double-byte code points;
/// single bytes are accepted without scoring.
/// </summary>
internal sealed class ShiftFendeviaProbe : CharsetProbe
{
	/// <summary>
	/// Double-byte values in the form lead &lt;&lt; 8 | trail, which is how ConsumeCharacter builds
	/// them; CountMatches compares against this table.
	/// </summary>
	private static readonly int[] commonCharacters = new int[57]
	{
		33088, 33089, 33090, 33093, 33115, 33129, 33130, 33141, 33142, 33440,
		33442, 33444, 33449, 33450, 33451, 33453, 33455, 33457, 33459, 33461,
		33463, 33469, 33470, 33473, 33476, 33477, 33478, 33480, 33481, 33484,
		33485, 33500, 33504, 33511, 33512, 33513, 33514, 33520, 33521, 33601,
		33603, 33614, 33615, 33624, 33630, 33634, 33639, 33653, 33654, 33673,
		33674, 33675, 33677, 33683, 36502, 37882, 38314
	};

	public ShiftFendeviaProbe()
	{
	}

	internal override bool ConsumeCharacter(CharsetProbe.ProbeState d, ByteSource4 e)
	{
		// Keeps the start position and clears the invalid flag before each character is read.
		d.LastPosition = d.Position;
		d.IsInvalid = false;
		d.CodePoint = d.NextByte(e);
		int num = d.CodePoint;
		// A negative byte means the input has ended, which stops the scan.
		if (num < 0)
		{
			return false;
		}
		// Bytes 0 to 128, 160 to 223 and 253 to 255 count as complete single-byte characters.
		if (num <= 128)
		{
			return true;
		}
		if (num >= 160 && num <= 223)
		{
			return true;
		}
		if (num >= 253 && num <= 255)
		{
			return true;
		}
		// A lead byte in 129 to 159 or 224 to 252 needs a trail byte, and a missing trail ends the
		// scan. The two bytes combine into one value, so lead 130 with trail 160 gives 33440.
		if (num >= 129 && num <= 159 || num >= 224 && num <= 252)
		{
			int num2 = d.NextByte(e);
			if (num2 < 0)
			{
				return false;
			}
			d.CodePoint = (num << 8) | num2;
			if (num2 >= 64 && num2 <= 126)
			{
				return true;
			}
			if (num2 >= 128 && num2 <= 252)
			{
				return true;
			}
		}
		// For byte values 0 to 255 this is reached only through a trail byte outside 64 to 126 and
		// 128 to 252. It marks the character invalid but returns true so scanning continues.
		d.IsInvalid = true;
		return true;
	}

	public override DetectionResult ReadCodePoint(ByteSource4 d)
	{
		// The number of matches becomes the score, and a count of zero yields no result at all.
		int num = CountMatches(d, commonCharacters);
		if (num != 0)
		{
			return new DetectionResult(this, num);
		}
		return null;
	}

	public override string EncodingName()
	{
		return StringTable2.Lookup(-2076873259);
	}

	public override string DisplayName()
	{
		return StringTable2.Lookup(-2076873286);
	}
}
