/// <summary>
/// Maps a positive footnote number to a marker string. The symbols *, †, ‡ and § cycle, and each
/// full cycle adds one repetition, so the count is the number divided by 4 rounded up. For 6,
/// DivRem gives quotient 1 and remainder 2, yielding "††"; for 8, quotient 2 and remainder 0 give
/// "§§". Numbers below 1 throw ArgumentOutOfRangeException.
/// </summary>
internal static class FootnoteMarkers {
	internal static string GetFootnoteMarker(int number) {
		if (number < 1) {
			throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678645084), number, StringTable.Lookup(678644905));
		}
		int remainder;
		char symbol, single;
		if (number == 1) {
			single = '*';
			return single.ToString();
		}
		if (number == 2) {
			single = '†';
			return single.ToString();
		}
		if (number == 3) {
			single = '‡';
			return single.ToString();
		}
		if (number == 4) {
			single = '§';
			return single.ToString();
		}
		int count;
		int quotient = System.Math.DivRem(number, 4, out remainder);
		if (remainder == 1) {
			symbol = '*';
		} else if (remainder == 2) {
			symbol = '†';
		} else if (remainder == 3) {
			symbol = '‡';
		} else if (remainder == 0) {
			symbol = '§';
		} else {
			throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678644972), number, quotient, remainder));
		}
		count = quotient;
		if (remainder > 0) {
			count++;
		}
		return new string(symbol, count);
	}
}
