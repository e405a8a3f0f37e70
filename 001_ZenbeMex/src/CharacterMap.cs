/// <summary>
/// Maps a font family number and character code to a char through fixed tables. Family 0 passes
/// printable codes straight through, and families 1, 4 and 5 index ExtendedChars, SymbolChars and
/// DingbatChars. Any other family, or any code outside its table, yields the placeholder char.
/// GetAccentedChar reads AccentedChars with a 1-based index. TryGetLigature reports the two
/// family/code pairs that take a symbol font name from StringTable2 plus a shared fallback char.
/// </summary>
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
	/// Families 1, 4 and 5 check only an upper bound against their table length. Family 0 accepts
	/// codes 32 through 126, so 65 gives 'A' while 31 or 127 gives the placeholder.
	/// </summary>
	internal static char GetCharFromTable(int fontFamily, int charCode)
	{
		char result;
		switch (fontFamily)
		{
		case 0:
			if (charCode < 32 || charCode >= 127)
			{
				result = '�';
			}
			else
			{
				result = (char)charCode;
			}
			break;
		case 1:
			if (charCode >= CharacterMap.ExtendedChars.Length)
			{
				result = '�';
			}
			else
			{
				result = CharacterMap.ExtendedChars[charCode];
			}
			break;
		default:
			// The inner switch separates only 4 and 5. Families 2, 3 and every unlisted value fall
			// to its default and return the placeholder.
			switch (fontFamily)
			{
			case 4:
				if (charCode >= CharacterMap.SymbolChars.Length)
				{
					result = '�';
				}
				else
				{
					result = CharacterMap.SymbolChars[charCode];
				}
				break;
			case 5:
				if (charCode >= CharacterMap.DingbatChars.Length)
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
	/// The index is 1-based: 1 gives 'å' and 32 gives 'ß', the last of the 32 entries. An index of
	/// 0 or 33 gives the placeholder.
	/// </summary>
	internal static char GetAccentedChar(int index)
	{
		char result;
		if (index < 1 || index > CharacterMap.AccentedChars.Length)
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
	/// Both out values are reset first, so a false return leaves null and '\0'. The two matched
	/// pairs, (5, 1) and (4, 38), share the same fallback char.
	/// </summary>
	internal static bool TryGetLigature(int fontFamily, int charCode, out string symbolFontName, out char fallbackChar)
	{
		symbolFontName = null;
		fallbackChar = '\0';
		bool result;
		if (fontFamily == 5 && charCode == 1)
		{
			symbolFontName = StringTable2.Lookup(-2076913400);
		}
		else
		{
			if (fontFamily == 4 && charCode == 38)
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
