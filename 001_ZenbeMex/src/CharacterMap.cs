internal static class CharacterMap
{
	private static readonly char[] AccentedChars = new char[]
	{
		'å',
		'Å',
		'æ',
		'Æ',
		'ä',
		'Ä',
		'á',
		'à',
		'â',
		'ã',
		'Ã',
		'ç',
		'Ç',
		'ë',
		'é',
		'É',
		'è',
		'ê',
		'í',
		'ñ',
		'Ñ',
		'ø',
		'Ø',
		'õ',
		'Õ',
		'ö',
		'Ö',
		'ü',
		'Ü',
		'ú',
		'ù',
		'ß'
	};

	private static readonly char[] ExtendedChars = new char[]
	{
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'�',
		'ß',
		'ĸ',
		'�',
		'Á',
		'á',
		'Â',
		'â',
		'Ä',
		'ä',
		'À',
		'à',
		'Å',
		'å',
		'Æ',
		'æ',
		'Ç',
		'ç',
		'É',
		'é',
		'Ê',
		'ê',
		'Ë',
		'ë',
		'È',
		'è',
		'Í',
		'í',
		'Î',
		'î',
		'Ï',
		'ï',
		'Ì',
		'ì',
		'Ñ',
		'ñ',
		'Ó',
		'ó',
		'Ô',
		'ô',
		'Ö',
		'ö',
		'Ò',
		'ò',
		'Ú',
		'ú',
		'Û',
		'û',
		'Ü',
		'ü',
		'Ù',
		'ù',
		'Ÿ',
		'ÿ',
		'Ã',
		'ã',
		'Đ',
		'đ',
		'Ø',
		'ø',
		'Õ',
		'õ',
		'Ý',
		'ý',
		'Ð',
		'ð',
		'Þ',
		'þ'
	};

	private static readonly char[] SymbolChars = new char[]
	{
		'●',
		'○',
		'■',
		'•',
		'*',
		'¶',
		'§',
		'¡',
		'¿',
		'«',
		'»',
		'£',
		'¥',
		'₧',
		'ƒ',
		'ª',
		'º',
		'½',
		'¼',
		'¢',
		'²',
		'ⁿ',
		'®',
		'©',
		'¤',
		'¾',
		'³',
		'‛',
		'’',
		'‘',
		'‟',
		'”',
		'“',
		'–',
		'—',
		'‹',
		'›',
		'○',
		'□',
		'†',
		'‡',
		'™',
		'℠',
		'℞',
		'●',
		'◦',
		'■',
		'▪',
		'□',
		'▫',
		'‒',
		'ﬀ',
		'ﬃ',
		'ﬄ',
		'ﬁ',
		'ﬂ',
		'…',
		'$',
		'₣',
		'₢',
		'₠',
		'₤',
		'‚',
		'„'
	};

	private static readonly char[] DingbatChars = new char[]
	{
		'�',
		'♦'
	};

	/// <summary>
	/// Family 0 passes through only printable ASCII 32..126. Families 1, 4 and 5 index their tables
	/// directly. Every other family, or any index past a table's end, gives the replacement
	/// character.
	/// </summary>
	internal static char GetCharFromTable(int fontFamily, int charCode)
	{
		char result;
		switch (fontFamily)
		{
		case 0:
			bool flag = charCode < 32 || charCode >= 127;
			if (flag)
			{
				result = '�';
			}
			else
			{
				result = (char)charCode;
			}
			break;
		case 1:
			// Only the upper bound is checked, so a negative code would throw
			// IndexOutOfRangeException rather than return the replacement.
			bool flag2 = charCode >= CharacterMap.ExtendedChars.Length;
			if (flag2)
			{
				result = '�';
			}
			else
			{
				result = CharacterMap.ExtendedChars[charCode];
			}
			break;
		default:
			switch (fontFamily)
			{
			case 4:
				bool flag3 = charCode >= CharacterMap.SymbolChars.Length;
				if (flag3)
				{
					result = '�';
				}
				else
				{
					result = CharacterMap.SymbolChars[charCode];
				}
				break;
			case 5:
				bool flag4 = charCode >= CharacterMap.DingbatChars.Length;
				if (flag4)
				{
					result = '�';
				}
				else
				{
					result = CharacterMap.DingbatChars[charCode];
				}
				break;
			default:
				result = '�';
				break;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// The index is 1-based: 1 returns the first table entry, and anything outside 1..Length
	/// returns the replacement character.
	/// </summary>
	internal static char GetAccentedChar(int index)
	{
		bool flag = index < 1 || index > CharacterMap.AccentedChars.Length;
		char result;
		if (flag)
		{
			result = '�';
		}
		else
		{
			result = CharacterMap.AccentedChars[index - 1];
		}
		return result;
	}

	/// <summary>
	/// Exactly two family/code pairs succeed. Both set the same fallback character and differ only
	/// in the symbol font name; every other pair returns false with null and '\0'.
	/// </summary>
	internal static bool TryGetLigature(int fontFamily, int charCode, out string symbolFontName, out char fallbackChar)
	{
		symbolFontName = null;
		fallbackChar = '\0';
		bool result;
		bool flag = fontFamily == 5 && charCode == 1;
		if (flag)
		{
			symbolFontName = StringTable2.Lookup(-2076913400);
		}
		else
		{
			bool flag2 = fontFamily == 4 && charCode == 38;
			if (flag2)
			{
				symbolFontName = StringTable2.Lookup(-2076913315);
			}
			else
			{
				result = false;
				return result;
			}
		}
		fallbackChar = '\uF0A8';
		result = true;
		return result;
	}
}
