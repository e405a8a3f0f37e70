internal static class UnicodeNormalizationData
{
	/// <summary>
	/// One int per char value, indexed by the char itself. Byte 0 holds the bidi value, byte 1 the
	/// general category, byte 2 the combining class and byte 3 the decomposition kind, matching the
	/// field numbers 0 to 3 that GetProperty and SetProperty take. Within this class it is written
	/// only during static construction, and every Get* method reads it afterward.
	/// </summary>
	private static readonly PropertyArray properties;

	/// <summary>
	/// Char-to-string map returned by DecompositionData.cxol(). It is assigned after every property
	/// byte is set, and being readonly it is never reassigned after the static constructor.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<char, string> decompositions;

	/// <summary>
	/// Int-keyed table read by ComposePair and by ComposeSequence for inputs of up to two chars.
	/// Lookups always use the key from GetCompositionKey: first char in the high 16 bits, second
	/// char in the low 16.
	/// </summary>
	private static readonly CompositionTable compositions;

	/// <summary>
	/// String-keyed table, consulted only by ComposeSequence and only when the sequence has three
	/// or more chars.
	/// </summary>
	private static readonly StringCompositionTable stringCompositions;

	/// <summary>
	/// Runs once, before the first use of any member, and its order matters. The property array
	/// must exist before any SetProperty call. InitializeDefaults must come before the range tables
	/// because it overwrites entries 1 to 65535 with a copy of entry 0, which would erase anything
	/// written earlier. An exception thrown here, for example by a range array of odd length,
	/// surfaces as TypeInitializationException and leaves the class unusable for the rest of the
	/// process.
	/// </summary>
	static UnicodeNormalizationData()
	{
		// The 65536 passed here matches the char values 0 to 65535 that InitializeDefaults writes
		// and the Get* methods index.
		properties = new PropertyArray(65536);
		InitializeDefaults();
		InitializeBidiClasses();
		InitializeGeneralCategories();
		InitializeDecompositionKinds();
		InitializeCombiningClasses();
		decompositions = DecompositionData.cxol();
		// Both composition tables come from this one builder instance: dqrw supplies the
		// pair-keyed table and dqrx the string-keyed one.
		CompositionBuilder compositionBuilder = new CompositionBuilder();
		compositions = compositionBuilder.dqrw();
		stringCompositions = compositionBuilder.dqrx();
	}

	/// <summary>
	/// Reads byte 0 of the char's packed entry. A char listed in none of the bidi ranges returns 0,
	/// the value InitializeDefaults stored, cast to BidiClass.
	/// </summary>
	public static BidiClass GetBidiClass(char c)
	{
		return (BidiClass)GetProperty(c, 0);
	}

	/// <summary>
	/// Reads byte 1. Chars listed in none of the general-category tables keep the 29 stored by
	/// InitializeDefaults, and callers receive that number cast to GeneralCategory.
	/// </summary>
	public static GeneralCategory GetGeneralCategory(char c)
	{
		return (GeneralCategory)GetProperty(c, 1);
	}

	public static CombiningClass GetCombiningClass(char c)
	{
		return (CombiningClass)GetProperty(c, 2);
	}

	/// <summary>
	/// Reads byte 3. Chars outside every decomposition-kind range return 0 from the defaults.
	/// </summary>
	public static DecompositionKind GetDecompositionKind(char c)
	{
		return (DecompositionKind)GetProperty(c, 3);
	}

	/// <summary>
	/// Returns true for three bidi values: 0 (which any char in no bidi range keeps), RightToLeft
	/// and ArabicLetter. Every other value returns false. Because the test is nested, 0 and
	/// RightToLeft skip the inner branch and reach the final return true, and all other values get
	/// the ArabicLetter comparison.
	/// </summary>
	public static bool IsNeutralOrRightToLeft(char c)
	{
		BidiClass bidiClass = GetBidiClass(c);
		if (bidiClass != 0 && bidiClass != BidiClass.RightToLeft)
		{
			return bidiClass == BidiClass.ArabicLetter;
		}
		return true;
	}

	/// <summary>
	/// Works like IsNeutralOrRightToLeft without the 0 case. A char left at the default bidi value
	/// therefore returns false here but true there.
	/// </summary>
	public static bool IsRightToLeft(char c)
	{
		BidiClass bidiClass = GetBidiClass(c);
		if (bidiClass != BidiClass.RightToLeft)
		{
			return bidiClass == BidiClass.ArabicLetter;
		}
		return true;
	}

	/// <summary>
	/// A single comparison on byte 0, so only chars whose stored bidi value casts to LeftToRight
	/// return true.
	/// </summary>
	public static bool IsLeftToRight(char c)
	{
		return GetBidiClass(c) == BidiClass.LeftToRight;
	}

	/// <summary>
	/// Takes a class already looked up rather than a char, so a result from GetBidiClass can be
	/// tested without a second table read. Returns true only for EuropeanSeparator or
	/// CommonSeparator.
	/// </summary>
	public static bool IsEuropeanOrCommonSeparator(BidiClass bidiClass)
	{
		if (bidiClass != BidiClass.EuropeanSeparator)
		{
			return bidiClass == BidiClass.CommonSeparator;
		}
		return true;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	private static int GetProperty(char c, int field)
	{
		// A char converts implicitly to int, so this reads the entry at the char's numeric value.
		int value = properties[c];
		if (field == 0)
		{
			return value & 0xFF;
		}
		int shift = field * 8;
		return (value & (0xFF << shift)) >> shift;
	}

	/// <summary>
	/// Read-modify-write of one byte. It clears the field's eight bits in the current entry and ORs
	/// in the low eight bits of value, leaving the other three fields unchanged. Because it
	/// overwrites, a char that falls in two ranges of the same field ends with the value from the
	/// later loop. Only the Initialize* methods call it, and all of them run from the static
	/// constructor.
	/// </summary>
	private static void SetProperty(char c, int field, int value)
	{
		int current = properties[(int)c];
		if (field == 0)
		{
			// -256 is ~0xFF, so this keeps bytes 1 to 3 and replaces byte 0; value & 0xFF drops
			// anything above eight bits.
			current = (current & -256) | (value & 0xFF);
		}
		else
		{
			// Example: field 1 with value 29 on an entry of 0 gives shift 8 and mask 0xFF00, so
			// the result is 29 << 8 = 0x1D00 = 7424.
			int shift = field * 8;
			int mask = 255 << shift;
			// The mask is applied after the shift, so a value above 255 cannot spill into the
			// neighbouring field.
			current = (current & ~mask) | ((value << shift) & mask);
		}
		properties[(int)c] = current;
	}

	public static char ComposePair(char first, char second)
	{
		char result = compositions[GetCompositionKey(first, second)];
		if (!CompositionTable.bcjc(result))
		{
			return result;
		}
		return '\uffff';
	}

	/// <summary>
	/// Chooses a table by length: zero to two chars go to the pair table through
	/// GetCompositionKey(string), and three or more go to the string table. An empty string passes
	/// IsPairSequence but then reaches the ArgumentOutOfRangeException in GetCompositionKey. A null
	/// sequence fails on its first Length read with NullReferenceException.
	/// </summary>
	internal static char ComposeSequence(string sequence)
	{
		if (IsPairSequence(sequence))
		{
			// Same lookup and bcjc check as ComposePair, applied to the key built from the
			// string's one or two chars.
			char result = compositions[GetCompositionKey(sequence)];
			if (!CompositionTable.bcjc(result))
			{
				return result;
			}
			return '\uffff';
		}
		char result2 = stringCompositions[sequence];
		if (!StringCompositionTable.ewsc(result2))
		{
			return result2;
		}
		return '\uffff';
	}

	private static int GetCompositionKey(string sequence)
	{
		return sequence.Length switch
		{
			1 => GetCompositionKey('\uffff', sequence[0]), 
			2 => GetCompositionKey(sequence[0], sequence[1]), 
			_ => throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247058872)), 
		};
	}

	/// <summary>
	/// Puts first in the high 16 bits and second in the low 16, so each distinct pair gets a
	/// distinct key. Example: first 0x0041 and second 0x0301 give 0x00410301. A char is promoted to
	/// int before the shift, so a first char of 0x8000 or more sets bit 31 and the key comes out
	/// negative.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	private static int GetCompositionKey(char first, char second)
	{
		return (first << 16) | second;
	}

	/// <summary>
	/// Zero, one or two chars count as pair-table input. The zero case is let through here and
	/// rejected later in GetCompositionKey.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	private static bool IsPairSequence(string sequence)
	{
		return sequence.Length <= 2;
	}

	/// <summary>
	/// Sets all four fields of entry 0 explicitly, so the template does not depend on what the
	/// array held before, then copies it to the other 65535 entries. With bidi 0, general category
	/// 29, combining class 0 and decomposition kind 0, the template is 29 &lt;&lt; 8 = 7424. Each
	/// later Initialize* method overrides only the field it owns, and only for the chars it lists.
	/// </summary>
	private static void InitializeDefaults()
	{
		SetProperty('\0', 0, 0);
		SetProperty('\0', 1, 29);
		SetProperty('\0', 3, 0);
		SetProperty('\0', 2, 0);
		// Read back after the four writes so that each remaining entry gets the whole packed int
		// in one assignment instead of four SetProperty calls.
		int defaultValue = properties[0];
		for (int i = 1; i <= 65535; i++)
		{
			properties[i] = defaultValue;
		}
	}

	/// <summary>
	/// Writes byte 0 from flat int arrays of (start, count) pairs, where each pair marks count
	/// consecutive chars beginning at start. Example: the pair 1488, 27 in the rightToLeft table
	/// writes value 1 to chars 1488 through 1514. The tables run one after another, so where two of
	/// them list the same char the later loop's value stays. Every array here must have even
	/// length; otherwise the [i + 1] read runs past its end and the static constructor throws.
	/// </summary>
	private static void InitializeBidiClasses()
	{
		// A single (start, 1) pair, so the inner loop writes exactly one char, 8234, with value
		// 15.
		int[] leftToRightEmbeddings = new int[2] { 8234, 1 };
		for (int i = 0; i < leftToRightEmbeddings.Length; i += 2)
		{
			// The bound start + count is recomputed on each pass and is exclusive, so count is
			// exactly the number of chars written.
			for (int k = leftToRightEmbeddings[i]; k < leftToRightEmbeddings[i] + leftToRightEmbeddings[i + 1]; k++)
			{
				SetProperty((char)k, 0, 15);
			}
		}
		// Same one-char shape as the table above, writing value 16 to char 8237.
		int[] leftToRightOverrides = new int[2] { 8237, 1 };
		for (int j = 0; j < leftToRightOverrides.Length; j += 2)
		{
			for (int m = leftToRightOverrides[j]; m < leftToRightOverrides[j] + leftToRightOverrides[j + 1]; m++)
			{
				SetProperty((char)m, 0, 16);
			}
		}
		// Writes value 1 to each listed range. For example, 64326, 10 covers 64326 through 64335,
		// and 1520, 5 covers 1520 through 1524.
		int[] rightToLeft = new int[]
		{
			1470, 1, 1472, 1, 1475, 1, 1478, 1, 1488, 27, 1520,
			5, 1984, 43, 2036, 2, 2042, 1, 8207, 1, 64285, 1, 64287,
			10, 64298, 13, 64312, 5, 64318, 1, 64320, 2, 64323, 2, 64326, 10
		};
		for (int index = 0; index < rightToLeft.Length; index += 2)
		{
			// The cast to char keeps each value unchanged, because every range in this table ends
			// well below 65536.
			for (int code = rightToLeft[index]; code < rightToLeft[index] + rightToLeft[index + 1]; code++)
			{
				SetProperty((char)code, 0, 1);
			}
		}
		// Writes value 2. The largest pair, 64467, 363, alone covers chars 64467 through 64829,
		// and 65142, 135 covers 65142 through 65276.
		int[] arabicLetters = new int[]
		{
			1544, 1, 1547, 1, 1549, 1, 1563, 1, 1566, 2, 1568, 43,
			1645, 3, 1649, 101, 1765, 2, 1774, 2, 1786, 20, 1808, 1, 1810,
			30, 1869, 89, 1969, 1, 64336, 98, 64467, 363, 64848, 64, 64914, 54,
			65008, 13, 65136, 5, 65142, 135
		};
		for (int index = 0; index < arabicLetters.Length; index += 2)
		{
			for (int code = arabicLetters[index]; code < arabicLetters[index] + arabicLetters[index + 1]; code++)
			{
				SetProperty((char)code, 0, 2);
			}
		}
		// One char, 8235, gets value 17.
		int[] rightToLeftEmbeddings = new int[2] { 8235, 1 };
		for (int index = 0; index < rightToLeftEmbeddings.Length; index += 2)
		{
			for (int code = rightToLeftEmbeddings[index]; code < rightToLeftEmbeddings[index] + rightToLeftEmbeddings[index + 1]; code++)
			{
				SetProperty((char)code, 0, 17);
			}
		}
		// One char, 8238, gets value 18.
		int[] rightToLeftOverrides = new int[2] { 8238, 1 };
		for (int index = 0; index < rightToLeftOverrides.Length; index += 2)
		{
			for (int code = rightToLeftOverrides[index]; code < rightToLeftOverrides[index] + rightToLeftOverrides[index + 1]; code++)
			{
				SetProperty((char)code, 0, 18);
			}
		}
		// One char, 8236, gets value 14.
		int[] popDirectionalFormats = new int[2] { 8236, 1 };
		for (int index = 0; index < popDirectionalFormats.Length; index += 2)
		{
			for (int code = popDirectionalFormats[index]; code < popDirectionalFormats[index] + popDirectionalFormats[index + 1]; code++)
			{
				SetProperty((char)code, 0, 14);
			}
		}
		// Writes value 3. For example, 48, 10 covers 48 through 57, and 8308, 6 covers 8308
		// through 8313.
		int[] europeanNumbers = new int[]
		{
			48, 10, 178, 2, 185, 1, 1776, 10, 8304, 1, 8308, 6, 8320,
			10, 9352, 20, 65296, 10
		};
		for (int index = 0; index < europeanNumbers.Length; index += 2)
		{
			for (int code = europeanNumbers[index]; code < europeanNumbers[index] + europeanNumbers[index + 1]; code++)
			{
				SetProperty((char)code, 0, 3);
			}
		}
		// The explicit size 18 must equal the initializer count or compilation fails. Its nine
		// pairs write value 4; for example, 8314, 2 covers 8314 and 8315.
		int[] europeanSeparators = new int[18]
		{
			43, 1, 45, 1, 8314, 2, 8330, 2, 8722, 1, 64297, 1,
			65122, 2, 65291, 1, 65293, 1
		};
		for (int index = 0; index < europeanSeparators.Length; index += 2)
		{
			for (int code = europeanSeparators[index]; code < europeanSeparators[index] + europeanSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 0, 4);
			}
		}
		// Writes value 5. For example, 8352, 22 covers 8352 through 8373, and 35, 3 covers 35
		// through 37.
		int[] europeanTerminators = new int[]
		{
			35, 3, 162, 4, 176, 2, 1545, 2, 1642, 1, 2546, 2, 2801,
			1, 3065, 1, 3647, 1, 6107, 1, 8240, 5, 8352, 22, 8494, 1, 8723,
			1, 65119, 1, 65129, 2, 65283, 3, 65504, 2, 65509, 2
		};
		for (int index = 0; index < europeanTerminators.Length; index += 2)
		{
			for (int code = europeanTerminators[index]; code < europeanTerminators[index] + europeanTerminators[index + 1]; code++)
			{
				SetProperty((char)code, 0, 5);
			}
		}
		// Four pairs write value 6; 1536, 4 covers 1536 through 1539 and 1632, 10 covers 1632
		// through 1641.
		int[] arabicNumbers = new int[8] { 1536, 4, 1632, 10, 1643, 2, 1757, 1 };
		for (int index = 0; index < arabicNumbers.Length; index += 2)
		{
			for (int code = arabicNumbers[index]; code < arabicNumbers[index] + arabicNumbers[index + 1]; code++)
			{
				SetProperty((char)code, 0, 6);
			}
		}
		// Writes value 7. The pair 46, 2 covers 46 and 47; the other pairs are mostly single
		// chars.
		int[] commonSeparators = new int[]
		{
			44, 1, 46, 2, 58, 1, 160, 1, 1548, 1, 8239, 1, 8260,
			1, 65104, 1, 65106, 1, 65109, 1, 65292, 1, 65294, 2, 65306, 1
		};
		for (int index = 0; index < commonSeparators.Length; index += 2)
		{
			for (int code = commonSeparators[index]; code < commonSeparators[index] + commonSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 0, 7);
			}
		}
		// Writes value 8 to byte 0. It is separate from the general-category table with the same
		// local name in InitializeGeneralCategories, which writes byte 1. The first pair, 768,
		// 112, covers 768 through 879.
		int[] nonSpacingMarks = new int[]
		{
			768, 112, 1155, 7, 1425, 45, 1471, 1, 1473, 2, 1476, 2,
			1479, 1, 1552, 11, 1611, 20, 1648, 1, 1750, 7, 1758, 7, 1767,
			2, 1770, 4, 1809, 1, 1840, 27, 1958, 11, 2027, 9, 2305, 2, 2364,
			1, 2369, 8, 2381, 1, 2385, 4, 2402, 2, 2433, 1, 2492, 1, 2497,
			4, 2509, 1, 2530, 2, 2561, 2, 2620, 1, 2625, 2, 2631, 2, 2635,
			3, 2641, 1, 2672, 2, 2677, 1, 2689, 2, 2748, 1, 2753, 5, 2759,
			2, 2765, 1, 2786, 2, 2817, 1, 2876, 1, 2879, 1, 2881, 4, 2893,
			1, 2902, 1, 2914, 2, 2946, 1, 3008, 1, 3021, 1, 3134, 3, 3142,
			3, 3146, 4, 3157, 2, 3170, 2, 3260, 1, 3276, 2, 3298, 2, 3393,
			4, 3405, 1, 3426, 2, 3530, 1, 3538, 3, 3542, 1, 3633, 1, 3636,
			7, 3655, 8, 3761, 1, 3764, 6, 3771, 2, 3784, 6, 3864, 2, 3893,
			1, 3895, 1, 3897, 1, 3953, 14, 3968, 5, 3974, 2, 3984, 8, 3993,
			36, 4038, 1, 4141, 4, 4146, 6, 4153, 2, 4157, 2, 4184, 2, 4190,
			3, 4209, 4, 4226, 1, 4229, 2, 4237, 1, 4959, 1, 5906, 3, 5938,
			3, 5970, 2, 6002, 2, 6071, 7, 6086, 1, 6089, 11, 6109, 1, 6155,
			3, 6313, 1, 6432, 3, 6439, 2, 6450, 1, 6457, 3, 6679, 2, 6912,
			4, 6964, 1, 6966, 5, 6972, 1, 6978, 1, 7019, 9, 7040, 2, 7074,
			4, 7080, 2, 7212, 8, 7222, 2, 7616, 39, 7678, 2, 8400, 33, 11744,
			32, 12330, 6, 12441, 2, 42607, 4, 42620, 2, 43010, 1, 43014, 1,
			43019, 1, 43045, 2, 43204, 1, 43302, 8, 43335, 11, 43561, 6, 43569,
			2, 43573, 2, 43587, 1, 43596, 1, 64286, 1, 65024, 16, 65056, 7
		};
		for (int index = 0; index < nonSpacingMarks.Length; index += 2)
		{
			// Each pair's chars are written individually, so the time this loop takes grows with
			// the sum of the counts, not with the number of pairs.
			for (int code = nonSpacingMarks[index]; code < nonSpacingMarks[index] + nonSpacingMarks[index + 1]; code++)
			{
				SetProperty((char)code, 0, 8);
			}
		}
		// Eleven pairs write value 9. The pair 0, 9 covers chars 0 through 8, so char 0 ends with
		// bidi 9 even though entry 0 held 0 when it served as the template.
		int[] boundaryNeutrals = new int[22]
		{
			0, 9, 14, 14, 127, 6, 134, 26, 173, 1, 1807, 1,
			8203, 3, 8288, 5, 8298, 6, 65279, 1, 65534, 2
		};
		for (int index = 0; index < boundaryNeutrals.Length; index += 2)
		{
			// The last pair, 65534, 2, reaches 65535. Because code is an int, the loop can stop at
			// 65536 without wrapping, which a char counter could not do.
			for (int code = boundaryNeutrals[index]; code < boundaryNeutrals[index] + boundaryNeutrals[index + 1]; code++)
			{
				SetProperty((char)code, 0, 9);
			}
		}
		// Writes value 10. The pair 28, 3 covers 28 through 30, and the others are single chars.
		int[] paragraphSeparators = new int[10] { 10, 1, 13, 1, 28, 3, 133, 1, 8233, 1 };
		for (int index = 0; index < paragraphSeparators.Length; index += 2)
		{
			for (int code = paragraphSeparators[index]; code < paragraphSeparators[index] + paragraphSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 0, 10);
			}
		}
		// Writes value 11 to exactly three chars: 9, 11 and 31.
		int[] segmentSeparators = new int[] { 9, 1, 11, 1, 31, 1 };
		for (int index = 0; index < segmentSeparators.Length; index += 2)
		{
			for (int code = segmentSeparators[index]; code < segmentSeparators[index] + segmentSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 0, 11);
			}
		}
		// Writes value 12. The pair 8192, 11 covers 8192 through 8202, and the rest are single
		// chars.
		int[] whitespace = new int[16]
		{
			12, 1, 32, 1, 5760, 1, 6158, 1, 8192, 11, 8232, 1, 8287,
			1, 12288, 1
		};
		for (int index = 0; index < whitespace.Length; index += 2)
		{
			for (int code = whitespace[index]; code < whitespace[index] + whitespace[index + 1]; code++)
			{
				SetProperty((char)code, 0, 12);
			}
		}
		// Writes value 13, the last bidi table, so any char listed both here and earlier ends with
		// 13. The largest pair, 10496, 589, covers 10496 through 11084.
		int[] otherNeutrals = new int[]
		{
			33, 2, 38, 5, 59, 6, 91, 6, 123, 4, 161, 1,
			166, 4, 171, 2, 174, 2, 180, 1, 182, 3, 187, 5, 215, 1, 247, 1,
			697, 2, 706, 14, 722, 14, 741, 9, 751, 17, 884, 2, 894, 1, 900,
			2, 903, 1, 1014, 1, 1418, 1, 1542, 2, 1550, 2, 1769, 1, 2038, 4,
			3059, 6, 3066, 1, 3192, 7, 3313, 2, 3898, 4, 5008, 10, 5787, 2,
			6128, 10, 6144, 11, 6464, 1, 6468, 2, 6622, 34, 8125, 1, 8127, 3,
			8141, 3, 8157, 3, 8173, 3, 8189, 2, 8208, 24, 8245, 15, 8261, 26,
			8316, 3, 8332, 3, 8448, 2, 8451, 4, 8456, 2, 8468, 1, 8470, 3,
			8478, 6, 8485, 1, 8487, 1, 8489, 1, 8506, 2, 8512, 5, 8522, 4,
			8531, 13, 8592, 130, 8724, 290, 9083, 26, 9110, 82, 9216, 39, 9280,
			11, 9312, 40, 9450, 436, 9888, 12, 9901, 16, 9920, 4, 9985, 4,
			9990, 4, 9996, 28, 10025, 35, 10061, 1, 10063, 4, 10070, 1, 10072,
			7, 10081, 52, 10136, 24, 10161, 14, 10176, 11, 10188, 1, 10192,
			48, 10496, 589, 11088, 5, 11493, 6, 11513, 7, 11776, 49, 11904,
			26, 11931, 89, 12032, 214, 12272, 12, 12289, 4, 12296, 25, 12336,
			1, 12342, 2, 12349, 3, 12443, 2, 12448, 1, 12539, 1, 12736, 36,
			12829, 2, 12880, 16, 12924, 3, 12977, 15, 13004, 4, 13175, 4, 13278,
			2, 13311, 1, 19904, 64, 42128, 55, 42509, 3, 42611, 1, 42622, 2,
			42752, 34, 42888, 1, 43048, 4, 43124, 4, 64830, 2, 65021, 1, 65040,
			10, 65072, 32, 65105, 1, 65108, 1, 65110, 9, 65120, 2, 65124, 3,
			65128, 1, 65131, 1, 65281, 2, 65286, 5, 65307, 6, 65339, 6, 65371,
			11, 65506, 3, 65512, 7, 65529, 5
		};
		for (int index = 0; index < otherNeutrals.Length; index += 2)
		{
			for (int code = otherNeutrals[index]; code < otherNeutrals[index] + otherNeutrals[index + 1]; code++)
			{
				SetProperty((char)code, 0, 13);
			}
		}
	}

	/// <summary>
	/// Writes byte 1 with the same (start, count) pair scheme, one table for each value from 0 to
	/// 28 in ascending order; chars in no table keep 29 from the defaults. Many tables alternate
	/// single chars with a neighbour table. For example, the uppercase pair 256, 1 and the
	/// lowercase pair 257, 1 give adjacent chars different values, so shifting a start by one moves
	/// a char into the wrong category.
	/// </summary>
	private static void InitializeGeneralCategories()
	{
		// Writes value 0. The first pair, 65, 26, covers 65 through 90, followed by long runs of
		// single-char pairs two apart.
		int[] uppercaseLetters = new int[]
		{
			65, 26, 192, 23, 216, 7, 256, 1, 258, 1, 260, 1, 262, 1, 264, 1,
			266, 1, 268, 1, 270, 1, 272, 1, 274, 1, 276, 1, 278, 1, 280, 1, 282,
			1, 284, 1, 286, 1, 288, 1, 290, 1, 292, 1, 294, 1, 296, 1, 298,
			1, 300, 1, 302, 1, 304, 1, 306, 1, 308, 1, 310, 1, 313, 1, 315,
			1, 317, 1, 319, 1, 321, 1, 323, 1, 325, 1, 327, 1, 330, 1, 332,
			1, 334, 1, 336, 1, 338, 1, 340, 1, 342, 1, 344, 1, 346, 1, 348,
			1, 350, 1, 352, 1, 354, 1, 356, 1, 358, 1, 360, 1, 362, 1, 364,
			1, 366, 1, 368, 1, 370, 1, 372, 1, 374, 1, 376, 2, 379, 1, 381,
			1, 385, 2, 388, 1, 390, 2, 393, 3, 398, 4, 403, 2, 406, 3, 412,
			2, 415, 2, 418, 1, 420, 1, 422, 2, 425, 1, 428, 1, 430, 2, 433,
			3, 437, 1, 439, 2, 444, 1, 452, 1, 455, 1, 458, 1, 461, 1, 463,
			1, 465, 1, 467, 1, 469, 1, 471, 1, 473, 1, 475, 1, 478, 1, 480,
			1, 482, 1, 484, 1, 486, 1, 488, 1, 490, 1, 492, 1, 494, 1, 497,
			1, 500, 1, 502, 3, 506, 1, 508, 1, 510, 1, 512, 1, 514, 1, 516,
			1, 518, 1, 520, 1, 522, 1, 524, 1, 526, 1, 528, 1, 530, 1, 532,
			1, 534, 1, 536, 1, 538, 1, 540, 1, 542, 1, 544, 1, 546, 1, 548,
			1, 550, 1, 552, 1, 554, 1, 556, 1, 558, 1, 560, 1, 562, 1, 570,
			2, 573, 2, 577, 1, 579, 4, 584, 1, 586, 1, 588, 1, 590, 1, 880,
			1, 882, 1, 886, 1, 902, 1, 904, 3, 908, 1, 910, 2, 913, 17, 931,
			9, 975, 1, 978, 3, 984, 1, 986, 1, 988, 1, 990, 1, 992, 1, 994,
			1, 996, 1, 998, 1, 1000, 1, 1002, 1, 1004, 1, 1006, 1, 1012, 1, 1015,
			1, 1017, 2, 1021, 51, 1120, 1, 1122, 1, 1124, 1, 1126, 1, 1128, 1, 1130,
			1, 1132, 1, 1134, 1, 1136, 1, 1138, 1, 1140, 1, 1142, 1, 1144, 1, 1146,
			1, 1148, 1, 1150, 1, 1152, 1, 1162, 1, 1164, 1, 1166, 1, 1168, 1, 1170,
			1, 1172, 1, 1174, 1, 1176, 1, 1178, 1, 1180, 1, 1182, 1, 1184, 1, 1186,
			1, 1188, 1, 1190, 1, 1192, 1, 1194, 1, 1196, 1, 1198, 1, 1200, 1, 1202,
			1, 1204, 1, 1206, 1, 1208, 1, 1210, 1, 1212, 1, 1214, 1, 1216, 2, 1219,
			1, 1221, 1, 1223, 1, 1225, 1, 1227, 1, 1229, 1, 1232, 1, 1234, 1, 1236,
			1, 1238, 1, 1240, 1, 1242, 1, 1244, 1, 1246, 1, 1248, 1, 1250, 1, 1252,
			1, 1254, 1, 1256, 1, 1258, 1, 1260, 1, 1262, 1, 1264, 1, 1266, 1, 1268,
			1, 1270, 1, 1272, 1, 1274, 1, 1276, 1, 1278, 1, 1280, 1, 1282, 1, 1284,
			1, 1286, 1, 1288, 1, 1290, 1, 1292, 1, 1294, 1, 1296, 1, 1298, 1, 1300,
			1, 1302, 1, 1304, 1, 1306, 1, 1308, 1, 1310, 1, 1312, 1, 1314, 1, 1329,
			38, 4256, 38, 7680, 1, 7682, 1, 7684, 1, 7686, 1, 7688, 1, 7690, 1, 7692,
			1, 7694, 1, 7696, 1, 7698, 1, 7700, 1, 7702, 1, 7704, 1, 7706, 1, 7708,
			1, 7710, 1, 7712, 1, 7714, 1, 7716, 1, 7718, 1, 7720, 1, 7722, 1, 7724,
			1, 7726, 1, 7728, 1, 7730, 1, 7732, 1, 7734, 1, 7736, 1, 7738, 1, 7740,
			1, 7742, 1, 7744, 1, 7746, 1, 7748, 1, 7750, 1, 7752, 1, 7754, 1, 7756,
			1, 7758, 1, 7760, 1, 7762, 1, 7764, 1, 7766, 1, 7768, 1, 7770, 1, 7772,
			1, 7774, 1, 7776, 1, 7778, 1, 7780, 1, 7782, 1, 7784, 1, 7786, 1, 7788,
			1, 7790, 1, 7792, 1, 7794, 1, 7796, 1, 7798, 1, 7800, 1, 7802, 1, 7804,
			1, 7806, 1, 7808, 1, 7810, 1, 7812, 1, 7814, 1, 7816, 1, 7818, 1, 7820,
			1, 7822, 1, 7824, 1, 7826, 1, 7828, 1, 7838, 1, 7840, 1, 7842, 1, 7844,
			1, 7846, 1, 7848, 1, 7850, 1, 7852, 1, 7854, 1, 7856, 1, 7858, 1, 7860,
			1, 7862, 1, 7864, 1, 7866, 1, 7868, 1, 7870, 1, 7872, 1, 7874, 1, 7876,
			1, 7878, 1, 7880, 1, 7882, 1, 7884, 1, 7886, 1, 7888, 1, 7890, 1, 7892,
			1, 7894, 1, 7896, 1, 7898, 1, 7900, 1, 7902, 1, 7904, 1, 7906, 1, 7908,
			1, 7910, 1, 7912, 1, 7914, 1, 7916, 1, 7918, 1, 7920, 1, 7922, 1, 7924,
			1, 7926, 1, 7928, 1, 7930, 1, 7932, 1, 7934, 1, 7944, 8, 7960, 6, 7976,
			8, 7992, 8, 8008, 6, 8025, 1, 8027, 1, 8029, 1, 8031, 1, 8040, 8, 8120,
			4, 8136, 4, 8152, 4, 8168, 5, 8184, 4, 8450, 1, 8455, 1, 8459, 3, 8464,
			3, 8469, 1, 8473, 5, 8484, 1, 8486, 1, 8488, 1, 8490, 4, 8496, 4, 8510,
			2, 8517, 1, 8579, 1, 11264, 47, 11360, 1, 11362, 3, 11367, 1, 11369, 1, 11371,
			1, 11373, 3, 11378, 1, 11381, 1, 11392, 1, 11394, 1, 11396, 1, 11398, 1, 11400,
			1, 11402, 1, 11404, 1, 11406, 1, 11408, 1, 11410, 1, 11412, 1, 11414, 1, 11416,
			1, 11418, 1, 11420, 1, 11422, 1, 11424, 1, 11426, 1, 11428, 1, 11430, 1, 11432,
			1, 11434, 1, 11436, 1, 11438, 1, 11440, 1, 11442, 1, 11444, 1, 11446, 1, 11448,
			1, 11450, 1, 11452, 1, 11454, 1, 11456, 1, 11458, 1, 11460, 1, 11462, 1, 11464,
			1, 11466, 1, 11468, 1, 11470, 1, 11472, 1, 11474, 1, 11476, 1, 11478, 1, 11480,
			1, 11482, 1, 11484, 1, 11486, 1, 11488, 1, 11490, 1, 42560, 1, 42562, 1, 42564,
			1, 42566, 1, 42568, 1, 42570, 1, 42572, 1, 42574, 1, 42576, 1, 42578, 1, 42580,
			1, 42582, 1, 42584, 1, 42586, 1, 42588, 1, 42590, 1, 42594, 1, 42596, 1, 42598,
			1, 42600, 1, 42602, 1, 42604, 1, 42624, 1, 42626, 1, 42628, 1, 42630, 1, 42632,
			1, 42634, 1, 42636, 1, 42638, 1, 42640, 1, 42642, 1, 42644, 1, 42646, 1, 42786,
			1, 42788, 1, 42790, 1, 42792, 1, 42794, 1, 42796, 1, 42798, 1, 42802, 1, 42804,
			1, 42806, 1, 42808, 1, 42810, 1, 42812, 1, 42814, 1, 42816, 1, 42818, 1, 42820,
			1, 42822, 1, 42824, 1, 42826, 1, 42828, 1, 42830, 1, 42832, 1, 42834, 1, 42836,
			1, 42838, 1, 42840, 1, 42842, 1, 42844, 1, 42846, 1, 42848, 1, 42850, 1, 42852,
			1, 42854, 1, 42856, 1, 42858, 1, 42860, 1, 42862, 1, 42873, 1, 42875, 1, 42877,
			2, 42880, 1, 42882, 1, 42884, 1, 42886, 1, 42891, 1, 65313, 26
		};
		for (int i = 0; i < uppercaseLetters.Length; i += 2)
		{
			// j runs from start up to but not including start + count, and i steps by two so it
			// always lands on a start.
			for (int j = uppercaseLetters[i]; j < uppercaseLetters[i] + uppercaseLetters[i + 1]; j++)
			{
				SetProperty((char)j, 1, 0);
			}
		}
		// Writes value 1. For example, 591, 69 covers 591 through 659, and 7424, 44 covers 7424
		// through 7467.
		int[] lowercaseLetters = new int[]
		{
			97, 26, 170, 1, 181, 1, 186, 1, 223, 24, 248, 8, 257, 1, 259,
			1, 261, 1, 263, 1, 265, 1, 267, 1, 269, 1, 271, 1, 273, 1, 275,
			1, 277, 1, 279, 1, 281, 1, 283, 1, 285, 1, 287, 1, 289, 1, 291,
			1, 293, 1, 295, 1, 297, 1, 299, 1, 301, 1, 303, 1, 305, 1, 307,
			1, 309, 1, 311, 2, 314, 1, 316, 1, 318, 1, 320, 1, 322, 1, 324,
			1, 326, 1, 328, 2, 331, 1, 333, 1, 335, 1, 337, 1, 339, 1, 341,
			1, 343, 1, 345, 1, 347, 1, 349, 1, 351, 1, 353, 1, 355, 1, 357,
			1, 359, 1, 361, 1, 363, 1, 365, 1, 367, 1, 369, 1, 371, 1, 373,
			1, 375, 1, 378, 1, 380, 1, 382, 3, 387, 1, 389, 1, 392, 1, 396,
			2, 402, 1, 405, 1, 409, 3, 414, 1, 417, 1, 419, 1, 421, 1, 424,
			1, 426, 2, 429, 1, 432, 1, 436, 1, 438, 1, 441, 2, 445, 3, 454,
			1, 457, 1, 460, 1, 462, 1, 464, 1, 466, 1, 468, 1, 470, 1, 472,
			1, 474, 1, 476, 2, 479, 1, 481, 1, 483, 1, 485, 1, 487, 1, 489,
			1, 491, 1, 493, 1, 495, 2, 499, 1, 501, 1, 505, 1, 507, 1, 509,
			1, 511, 1, 513, 1, 515, 1, 517, 1, 519, 1, 521, 1, 523, 1, 525,
			1, 527, 1, 529, 1, 531, 1, 533, 1, 535, 1, 537, 1, 539, 1, 541,
			1, 543, 1, 545, 1, 547, 1, 549, 1, 551, 1, 553, 1, 555, 1, 557,
			1, 559, 1, 561, 1, 563, 7, 572, 1, 575, 2, 578, 1, 583, 1, 585,
			1, 587, 1, 589, 1, 591, 69, 661, 27, 881, 1, 883, 1, 887, 1, 891,
			3, 912, 1, 940, 35, 976, 2, 981, 3, 985, 1, 987, 1, 989, 1, 991,
			1, 993, 1, 995, 1, 997, 1, 999, 1, 1001, 1, 1003, 1, 1005, 1, 1007,
			5, 1013, 1, 1016, 1, 1019, 2, 1072, 48, 1121, 1, 1123, 1, 1125, 1, 1127,
			1, 1129, 1, 1131, 1, 1133, 1, 1135, 1, 1137, 1, 1139, 1, 1141, 1, 1143,
			1, 1145, 1, 1147, 1, 1149, 1, 1151, 1, 1153, 1, 1163, 1, 1165, 1, 1167,
			1, 1169, 1, 1171, 1, 1173, 1, 1175, 1, 1177, 1, 1179, 1, 1181, 1, 1183,
			1, 1185, 1, 1187, 1, 1189, 1, 1191, 1, 1193, 1, 1195, 1, 1197, 1, 1199,
			1, 1201, 1, 1203, 1, 1205, 1, 1207, 1, 1209, 1, 1211, 1, 1213, 1, 1215,
			1, 1218, 1, 1220, 1, 1222, 1, 1224, 1, 1226, 1, 1228, 1, 1230, 2, 1233,
			1, 1235, 1, 1237, 1, 1239, 1, 1241, 1, 1243, 1, 1245, 1, 1247, 1, 1249,
			1, 1251, 1, 1253, 1, 1255, 1, 1257, 1, 1259, 1, 1261, 1, 1263, 1, 1265,
			1, 1267, 1, 1269, 1, 1271, 1, 1273, 1, 1275, 1, 1277, 1, 1279, 1, 1281,
			1, 1283, 1, 1285, 1, 1287, 1, 1289, 1, 1291, 1, 1293, 1, 1295, 1, 1297,
			1, 1299, 1, 1301, 1, 1303, 1, 1305, 1, 1307, 1, 1309, 1, 1311, 1, 1313,
			1, 1315, 1, 1377, 39, 7424, 44, 7522, 22, 7545, 34, 7681, 1, 7683, 1, 7685,
			1, 7687, 1, 7689, 1, 7691, 1, 7693, 1, 7695, 1, 7697, 1, 7699, 1, 7701,
			1, 7703, 1, 7705, 1, 7707, 1, 7709, 1, 7711, 1, 7713, 1, 7715, 1, 7717,
			1, 7719, 1, 7721, 1, 7723, 1, 7725, 1, 7727, 1, 7729, 1, 7731, 1, 7733,
			1, 7735, 1, 7737, 1, 7739, 1, 7741, 1, 7743, 1, 7745, 1, 7747, 1, 7749,
			1, 7751, 1, 7753, 1, 7755, 1, 7757, 1, 7759, 1, 7761, 1, 7763, 1, 7765,
			1, 7767, 1, 7769, 1, 7771, 1, 7773, 1, 7775, 1, 7777, 1, 7779, 1, 7781,
			1, 7783, 1, 7785, 1, 7787, 1, 7789, 1, 7791, 1, 7793, 1, 7795, 1, 7797,
			1, 7799, 1, 7801, 1, 7803, 1, 7805, 1, 7807, 1, 7809, 1, 7811, 1, 7813,
			1, 7815, 1, 7817, 1, 7819, 1, 7821, 1, 7823, 1, 7825, 1, 7827, 1, 7829,
			9, 7839, 1, 7841, 1, 7843, 1, 7845, 1, 7847, 1, 7849, 1, 7851, 1, 7853,
			1, 7855, 1, 7857, 1, 7859, 1, 7861, 1, 7863, 1, 7865, 1, 7867, 1, 7869,
			1, 7871, 1, 7873, 1, 7875, 1, 7877, 1, 7879, 1, 7881, 1, 7883, 1, 7885,
			1, 7887, 1, 7889, 1, 7891, 1, 7893, 1, 7895, 1, 7897, 1, 7899, 1, 7901,
			1, 7903, 1, 7905, 1, 7907, 1, 7909, 1, 7911, 1, 7913, 1, 7915, 1, 7917,
			1, 7919, 1, 7921, 1, 7923, 1, 7925, 1, 7927, 1, 7929, 1, 7931, 1, 7933,
			1, 7935, 9, 7952, 6, 7968, 8, 7984, 8, 8000, 6, 8016, 8, 8032, 8, 8048,
			14, 8064, 8, 8080, 8, 8096, 8, 8112, 5, 8118, 2, 8126, 1, 8130, 3, 8134,
			2, 8144, 4, 8150, 2, 8160, 8, 8178, 3, 8182, 2, 8305, 1, 8319, 1, 8458,
			1, 8462, 2, 8467, 1, 8495, 1, 8500, 1, 8505, 1, 8508, 2, 8518, 4, 8526,
			1, 8580, 1, 11312, 47, 11361, 1, 11365, 2, 11368, 1, 11370, 1, 11372, 1, 11377,
			1, 11379, 2, 11382, 7, 11393, 1, 11395, 1, 11397, 1, 11399, 1, 11401, 1, 11403,
			1, 11405, 1, 11407, 1, 11409, 1, 11411, 1, 11413, 1, 11415, 1, 11417, 1, 11419,
			1, 11421, 1, 11423, 1, 11425, 1, 11427, 1, 11429, 1, 11431, 1, 11433, 1, 11435,
			1, 11437, 1, 11439, 1, 11441, 1, 11443, 1, 11445, 1, 11447, 1, 11449, 1, 11451,
			1, 11453, 1, 11455, 1, 11457, 1, 11459, 1, 11461, 1, 11463, 1, 11465, 1, 11467,
			1, 11469, 1, 11471, 1, 11473, 1, 11475, 1, 11477, 1, 11479, 1, 11481, 1, 11483,
			1, 11485, 1, 11487, 1, 11489, 1, 11491, 2, 11520, 38, 42561, 1, 42563, 1, 42565,
			1, 42567, 1, 42569, 1, 42571, 1, 42573, 1, 42575, 1, 42577, 1, 42579, 1, 42581,
			1, 42583, 1, 42585, 1, 42587, 1, 42589, 1, 42591, 1, 42595, 1, 42597, 1, 42599,
			1, 42601, 1, 42603, 1, 42605, 1, 42625, 1, 42627, 1, 42629, 1, 42631, 1, 42633,
			1, 42635, 1, 42637, 1, 42639, 1, 42641, 1, 42643, 1, 42645, 1, 42647, 1, 42787,
			1, 42789, 1, 42791, 1, 42793, 1, 42795, 1, 42797, 1, 42799, 3, 42803, 1, 42805,
			1, 42807, 1, 42809, 1, 42811, 1, 42813, 1, 42815, 1, 42817, 1, 42819, 1, 42821,
			1, 42823, 1, 42825, 1, 42827, 1, 42829, 1, 42831, 1, 42833, 1, 42835, 1, 42837,
			1, 42839, 1, 42841, 1, 42843, 1, 42845, 1, 42847, 1, 42849, 1, 42851, 1, 42853,
			1, 42855, 1, 42857, 1, 42859, 1, 42861, 1, 42863, 1, 42865, 8, 42874, 1, 42876,
			1, 42879, 1, 42881, 1, 42883, 1, 42885, 1, 42887, 1, 42892, 1, 64256, 7, 64275,
			5, 65345, 26
		};
		for (int k = 0; k < lowercaseLetters.Length; k += 2)
		{
			for (int l = lowercaseLetters[k]; l < lowercaseLetters[k] + lowercaseLetters[k + 1]; l++)
			{
				SetProperty((char)l, 1, 1);
			}
		}
		// Writes value 2. The pair 8072, 8 covers 8072 through 8079.
		int[] titlecaseLetters = new int[]
		{
			453, 1, 456, 1, 459, 1, 498, 1, 8072, 8, 8088,
			8, 8104, 8, 8124, 1, 8140, 1, 8188, 1
		};
		for (int m = 0; m < titlecaseLetters.Length; m += 2)
		{
			for (int n = titlecaseLetters[m]; n < titlecaseLetters[m] + titlecaseLetters[m + 1]; n++)
			{
				SetProperty((char)n, 1, 2);
			}
		}
		// Writes value 3. For example, 7468, 54 covers 7468 through 7521, and 688, 18 covers 688
		// through 705.
		int[] modifierLetters = new int[]
		{
			688, 18, 710, 12, 736, 5, 748, 1, 750, 1, 884, 1, 890, 1,
			1369, 1, 1600, 1, 1765, 2, 2036, 2, 2042, 1, 2417, 1, 3654, 1, 3782,
			1, 4348, 1, 6103, 1, 6211, 1, 7288, 6, 7468, 54, 7544, 1, 7579, 37,
			8336, 5, 11389, 1, 11631, 1, 11823, 1, 12293, 1, 12337, 5, 12347, 1, 12445,
			2, 12540, 3, 40981, 1, 42508, 1, 42623, 1, 42775, 9, 42864, 1, 42888, 1,
			65392, 1, 65438, 2
		};
		for (int index = 0; index < modifierLetters.Length; index += 2)
		{
			for (int code = modifierLetters[index]; code < modifierLetters[index] + modifierLetters[index + 1]; code++)
			{
				SetProperty((char)code, 1, 3);
			}
		}
		// Writes value 4. The biggest pairs are 5121, 620 (5121 through 5740) and 40982, 1143
		// (40982 through 42124).
		int[] otherLetters = new int[]
		{
			443, 1, 448, 4, 660, 1, 1488, 27, 1520, 3, 1569, 31, 1601, 10, 1646,
			2, 1649, 99, 1749, 1, 1774, 2, 1786, 3, 1791, 1, 1808, 1, 1810, 30, 1869,
			89, 1969, 1, 1994, 33, 2308, 54, 2365, 1, 2384, 1, 2392, 10, 2418, 1, 2427,
			5, 2437, 8, 2447, 2, 2451, 22, 2474, 7, 2482, 1, 2486, 4, 2493, 1, 2510,
			1, 2524, 2, 2527, 3, 2544, 2, 2565, 6, 2575, 2, 2579, 22, 2602, 7, 2610,
			2, 2613, 2, 2616, 2, 2649, 4, 2654, 1, 2674, 3, 2693, 9, 2703, 3, 2707,
			22, 2730, 7, 2738, 2, 2741, 5, 2749, 1, 2768, 1, 2784, 2, 2821, 8, 2831,
			2, 2835, 22, 2858, 7, 2866, 2, 2869, 5, 2877, 1, 2908, 2, 2911, 3, 2929,
			1, 2947, 1, 2949, 6, 2958, 3, 2962, 4, 2969, 2, 2972, 1, 2974, 2, 2979,
			2, 2984, 3, 2990, 12, 3024, 1, 3077, 8, 3086, 3, 3090, 23, 3114, 10, 3125,
			5, 3133, 1, 3160, 2, 3168, 2, 3205, 8, 3214, 3, 3218, 23, 3242, 10, 3253,
			5, 3261, 1, 3294, 1, 3296, 2, 3333, 8, 3342, 3, 3346, 23, 3370, 16, 3389,
			1, 3424, 2, 3450, 6, 3461, 18, 3482, 24, 3507, 9, 3517, 1, 3520, 7, 3585,
			48, 3634, 2, 3648, 6, 3713, 2, 3716, 1, 3719, 2, 3722, 1, 3725, 1, 3732,
			4, 3737, 7, 3745, 3, 3749, 1, 3751, 1, 3754, 2, 3757, 4, 3762, 2, 3773,
			1, 3776, 5, 3804, 2, 3840, 1, 3904, 8, 3913, 36, 3976, 4, 4096, 43, 4159,
			1, 4176, 6, 4186, 4, 4193, 1, 4197, 2, 4206, 3, 4213, 13, 4238, 1, 4304,
			43, 4352, 90, 4447, 68, 4520, 82, 4608, 73, 4682, 4, 4688, 7, 4696, 1, 4698,
			4, 4704, 41, 4746, 4, 4752, 33, 4786, 4, 4792, 7, 4800, 1, 4802, 4, 4808,
			15, 4824, 57, 4882, 4, 4888, 67, 4992, 16, 5024, 85, 5121, 620, 5743, 8,
			5761, 26, 5792, 75, 5888, 13, 5902, 4, 5920, 18, 5952, 18, 5984, 13, 5998,
			3, 6016, 52, 6108, 1, 6176, 35, 6212, 52, 6272, 41, 6314, 1, 6400, 29, 6480,
			30, 6512, 5, 6528, 42, 6593, 7, 6656, 23, 6917, 47, 6981, 7, 7043, 30, 7086,
			2, 7168, 36, 7245, 3, 7258, 30, 8501, 4, 11568, 54, 11648, 23, 11680, 7, 11688,
			7, 11696, 7, 11704, 7, 11712, 7, 11720, 7, 11728, 7, 11736, 7, 12294, 1, 12348,
			1, 12353, 86, 12447, 1, 12449, 90, 12543, 1, 12549, 41, 12593, 94, 12704, 24,
			12784, 16, 13312, 1, 19893, 1, 19968, 1, 40899, 1, 40960, 21, 40982, 1143, 42240,
			268, 42512, 16, 42538, 2, 42606, 1, 43003, 7, 43011, 3, 43015, 4, 43020, 23,
			43072, 52, 43138, 50, 43274, 28, 43312, 23, 43520, 41, 43584, 3, 43588, 8, 44032,
			1, 55203, 1, 63744, 302, 64048, 59, 64112, 106, 64285, 1, 64287, 10, 64298, 13,
			64312, 5, 64318, 1, 64320, 2, 64323, 2, 64326, 108, 64467, 363, 64848, 64, 64914,
			54, 65008, 12, 65136, 5, 65142, 135, 65382, 10, 65393, 45, 65440, 31, 65474, 6,
			65482, 6, 65490, 6, 65498, 3
		};
		for (int index = 0; index < otherLetters.Length; index += 2)
		{
			for (int code = otherLetters[index]; code < otherLetters[index] + otherLetters[index + 1]; code++)
			{
				SetProperty((char)code, 1, 4);
			}
		}
		// Writes value 5. This local shares its name with the bidi table in InitializeBidiClasses
		// but is its own array and writes byte 1.
		int[] nonSpacingMarks = new int[]
		{
			768, 112, 1155, 5, 1425, 45, 1471, 1, 1473, 2, 1476, 2, 1479, 1, 1552, 11,
			1611, 20, 1648, 1, 1750, 7, 1759, 6, 1767, 2, 1770, 4, 1809, 1, 1840, 27, 1958,
			11, 2027, 9, 2305, 2, 2364, 1, 2369, 8, 2381, 1, 2385, 4, 2402, 2, 2433, 1, 2492,
			1, 2497, 4, 2509, 1, 2530, 2, 2561, 2, 2620, 1, 2625, 2, 2631, 2, 2635, 3, 2641,
			1, 2672, 2, 2677, 1, 2689, 2, 2748, 1, 2753, 5, 2759, 2, 2765, 1, 2786, 2, 2817,
			1, 2876, 1, 2879, 1, 2881, 4, 2893, 1, 2902, 1, 2914, 2, 2946, 1, 3008, 1, 3021,
			1, 3134, 3, 3142, 3, 3146, 4, 3157, 2, 3170, 2, 3260, 1, 3263, 1, 3270, 1, 3276,
			2, 3298, 2, 3393, 4, 3405, 1, 3426, 2, 3530, 1, 3538, 3, 3542, 1, 3633, 1, 3636,
			7, 3655, 8, 3761, 1, 3764, 6, 3771, 2, 3784, 6, 3864, 2, 3893, 1, 3895, 1, 3897,
			1, 3953, 14, 3968, 5, 3974, 2, 3984, 8, 3993, 36, 4038, 1, 4141, 4, 4146, 6, 4153,
			2, 4157, 2, 4184, 2, 4190, 3, 4209, 4, 4226, 1, 4229, 2, 4237, 1, 4959, 1, 5906,
			3, 5938, 3, 5970, 2, 6002, 2, 6071, 7, 6086, 1, 6089, 11, 6109, 1, 6155, 3, 6313,
			1, 6432, 3, 6439, 2, 6450, 1, 6457, 3, 6679, 2, 6912, 4, 6964, 1, 6966, 5, 6972,
			1, 6978, 1, 7019, 9, 7040, 2, 7074, 4, 7080, 2, 7212, 8, 7222, 2, 7616, 39, 7678,
			2, 8400, 13, 8417, 1, 8421, 12, 11744, 32, 12330, 6, 12441, 2, 42607, 1, 42620, 2,
			43010, 1, 43014, 1, 43019, 1, 43045, 2, 43204, 1, 43302, 8, 43335, 11, 43561, 6,
			43569, 2, 43573, 2, 43587, 1, 43596, 1, 64286, 1, 65024, 16, 65056, 7
		};
		for (int index = 0; index < nonSpacingMarks.Length; index += 2)
		{
			for (int code = nonSpacingMarks[index]; code < nonSpacingMarks[index] + nonSpacingMarks[index + 1]; code++)
			{
				SetProperty((char)code, 1, 5);
			}
		}
		// Writes value 6. For example, 6576, 17 covers 6576 through 6592.
		int[] spacingCombiningMarks = new int[]
		{
			2307, 1, 2366, 3, 2377, 4, 2434, 2, 2494, 3, 2503, 2, 2507, 2,
			2519, 1, 2563, 1, 2622, 3, 2691, 1, 2750, 3, 2761, 1, 2763, 2, 2818,
			2, 2878, 1, 2880, 1, 2887, 2, 2891, 2, 2903, 1, 3006, 2, 3009, 2,
			3014, 3, 3018, 3, 3031, 1, 3073, 3, 3137, 4, 3202, 2, 3262, 1, 3264,
			5, 3271, 2, 3274, 2, 3285, 2, 3330, 2, 3390, 3, 3398, 3, 3402, 3,
			3415, 1, 3458, 2, 3535, 3, 3544, 8, 3570, 2, 3902, 2, 3967, 1, 4139,
			2, 4145, 1, 4152, 1, 4155, 2, 4182, 2, 4194, 3, 4199, 7, 4227, 2,
			4231, 6, 4239, 1, 6070, 1, 6078, 8, 6087, 2, 6435, 4, 6441, 3, 6448,
			2, 6451, 6, 6576, 17, 6600, 2, 6681, 3, 6916, 1, 6965, 1, 6971, 1,
			6973, 5, 6979, 2, 7042, 1, 7073, 1, 7078, 2, 7082, 1, 7204, 8, 7220,
			2, 43043, 2, 43047, 1, 43136, 2, 43188, 16, 43346, 2, 43567, 2, 43571, 2,
			43597, 1
		};
		for (int index = 0; index < spacingCombiningMarks.Length; index += 2)
		{
			for (int code = spacingCombiningMarks[index]; code < spacingCombiningMarks[index] + spacingCombiningMarks[index + 1]; code++)
			{
				SetProperty((char)code, 1, 6);
			}
		}
		// Five pairs write value 7; 8413, 4 covers 8413 through 8416 and 8418, 3 covers 8418
		// through 8420.
		int[] enclosingMarks = new int[10] { 1160, 2, 1758, 1, 8413, 4, 8418, 3, 42608, 3 };
		for (int index = 0; index < enclosingMarks.Length; index += 2)
		{
			for (int code = enclosingMarks[index]; code < enclosingMarks[index] + enclosingMarks[index + 1]; code++)
			{
				SetProperty((char)code, 1, 7);
			}
		}
		// Writes value 8, and every pair in this table has a count of 10. For example, 48, 10
		// covers 48 through 57.
		int[] decimalDigits = new int[]
		{
			48, 10, 1632, 10, 1776, 10, 1984, 10, 2406, 10, 2534, 10, 2662,
			10, 2790, 10, 2918, 10, 3046, 10, 3174, 10, 3302, 10, 3430, 10, 3664,
			10, 3792, 10, 3872, 10, 4160, 10, 4240, 10, 6112, 10, 6160, 10, 6470,
			10, 6608, 10, 6992, 10, 7088, 10, 7232, 10, 7248, 10, 42528, 10, 43216,
			10, 43264, 10, 43600, 10, 65296, 10
		};
		for (int index = 0; index < decimalDigits.Length; index += 2)
		{
			for (int code = decimalDigits[index]; code < decimalDigits[index] + decimalDigits[index + 1]; code++)
			{
				SetProperty((char)code, 1, 8);
			}
		}
		// Writes value 9. The pair 8544, 35 covers 8544 through 8578.
		int[] letterNumbers = new int[] { 5870, 3, 8544, 35, 8581, 4, 12295, 1, 12321, 9, 12344, 3 };
		for (int index = 0; index < letterNumbers.Length; index += 2)
		{
			for (int code = letterNumbers[index]; code < letterNumbers[index] + letterNumbers[index + 1]; code++)
			{
				SetProperty((char)code, 1, 9);
			}
		}
		// Writes value 10. For example, 9312, 60 covers 9312 through 9371.
		int[] otherNumbers = new int[]
		{
			178, 2, 185, 1, 188, 3, 2548, 6, 3056, 3, 3192, 7, 3440, 6,
			3882, 10, 4969, 20, 6128, 10, 8304, 1, 8308, 6, 8320, 10, 8531, 13, 9312,
			60, 9450, 22, 10102, 30, 11517, 1, 12690, 4, 12832, 10, 12881, 15, 12928, 10,
			12977, 15
		};
		for (int index = 0; index < otherNumbers.Length; index += 2)
		{
			for (int code = otherNumbers[index]; code < otherNumbers[index] + otherNumbers[index + 1]; code++)
			{
				SetProperty((char)code, 1, 10);
			}
		}
		// Six pairs write value 11; 65101, 3 covers 65101 through 65103.
		int[] connectorPunctuation = new int[12] { 95, 1, 8255, 2, 8276, 1, 65075, 2, 65101, 3, 65343, 1 };
		for (int index = 0; index < connectorPunctuation.Length; index += 2)
		{
			for (int code = connectorPunctuation[index]; code < connectorPunctuation[index] + connectorPunctuation[index + 1]; code++)
			{
				SetProperty((char)code, 1, 11);
			}
		}
		// Writes value 12. The pair 8208, 6 covers 8208 through 8213.
		int[] dashPunctuation = new int[]
		{
			45, 1, 1418, 1, 1470, 1, 6150, 1, 8208, 6, 11799, 1, 11802, 1,
			12316, 1, 12336, 1, 12448, 1, 65073, 2, 65112, 1, 65123, 1, 65293, 1
		};
		for (int index = 0; index < dashPunctuation.Length; index += 2)
		{
			for (int code = dashPunctuation[index]; code < dashPunctuation[index] + dashPunctuation[index + 1]; code++)
			{
				SetProperty((char)code, 1, 12);
			}
		}
		// Writes value 13. Almost every pair has a count of 1, so each start is a single char.
		int[] openPunctuation = new int[]
		{
			40, 1, 91, 1, 123, 1, 3898, 1, 3900, 1, 5787, 1, 8218, 1, 8222, 1,
			8261, 1, 8317, 1, 8333, 1, 9001, 1, 10088, 1, 10090, 1, 10092, 1, 10094, 1,
			10096, 1, 10098, 1, 10100, 1, 10181, 1, 10214, 1, 10216, 1, 10218, 1, 10220, 1,
			10222, 1, 10627, 1, 10629, 1, 10631, 1, 10633, 1, 10635, 1, 10637, 1, 10639, 1,
			10641, 1, 10643, 1, 10645, 1, 10647, 1, 10712, 1, 10714, 1, 10748, 1, 11810, 1,
			11812, 1, 11814, 1, 11816, 1, 12296, 1, 12298, 1, 12300, 1, 12302, 1, 12304, 1,
			12308, 1, 12310, 1, 12312, 1, 12314, 1, 12317, 1, 64830, 1, 65047, 1, 65077, 1,
			65079, 1, 65081, 1, 65083, 1, 65085, 1, 65087, 1, 65089, 1, 65091, 1, 65095, 1,
			65113, 1, 65115, 1, 65117, 1, 65288, 1, 65339, 1, 65371, 1, 65375, 1, 65378, 1
		};
		for (int index = 0; index < openPunctuation.Length; index += 2)
		{
			for (int code = openPunctuation[index]; code < openPunctuation[index] + openPunctuation[index + 1]; code++)
			{
				SetProperty((char)code, 1, 13);
			}
		}
		// Writes value 14. Every pair has a count of 1 except 12318, 2, which covers 12318 and
		// 12319.
		int[] closePunctuation = new int[]
		{
			41, 1, 93, 1, 125, 1, 3899, 1, 3901, 1, 5788, 1, 8262, 1, 8318, 1,
			8334, 1, 9002, 1, 10089, 1, 10091, 1, 10093, 1, 10095, 1, 10097, 1, 10099, 1,
			10101, 1, 10182, 1, 10215, 1, 10217, 1, 10219, 1, 10221, 1, 10223, 1, 10628, 1,
			10630, 1, 10632, 1, 10634, 1, 10636, 1, 10638, 1, 10640, 1, 10642, 1, 10644, 1,
			10646, 1, 10648, 1, 10713, 1, 10715, 1, 10749, 1, 11811, 1, 11813, 1, 11815, 1,
			11817, 1, 12297, 1, 12299, 1, 12301, 1, 12303, 1, 12305, 1, 12309, 1, 12311, 1,
			12313, 1, 12315, 1, 12318, 2, 64831, 1, 65048, 1, 65078, 1, 65080, 1, 65082, 1,
			65084, 1, 65086, 1, 65088, 1, 65090, 1, 65092, 1, 65096, 1, 65114, 1, 65116, 1,
			65118, 1, 65289, 1, 65341, 1, 65373, 1, 65376, 1, 65379, 1
		};
		for (int index = 0; index < closePunctuation.Length; index += 2)
		{
			for (int code = closePunctuation[index]; code < closePunctuation[index] + closePunctuation[index + 1]; code++)
			{
				SetProperty((char)code, 1, 14);
			}
		}
		// Writes value 15. The pair 8219, 2 covers 8219 and 8220.
		int[] initialQuotes = new int[]
		{
			171, 1, 8216, 1, 8219, 2, 8223, 1, 8249, 1, 11778, 1, 11780, 1,
			11785, 1, 11788, 1, 11804, 1, 11808, 1
		};
		for (int index = 0; index < initialQuotes.Length; index += 2)
		{
			for (int code = initialQuotes[index]; code < initialQuotes[index] + initialQuotes[index + 1]; code++)
			{
				SetProperty((char)code, 1, 15);
			}
		}
		// Writes value 16, single chars only.
		int[] finalQuotes = new int[]
		{
			187, 1, 8217, 1, 8221, 1, 8250, 1, 11779, 1, 11781, 1, 11786, 1,
			11789, 1, 11805, 1, 11809, 1
		};
		for (int index = 0; index < finalQuotes.Length; index += 2)
		{
			for (int code = finalQuotes[index]; code < finalQuotes[index] + finalQuotes[index + 1]; code++)
			{
				SetProperty((char)code, 1, 16);
			}
		}
		// Writes value 17. For example, 11790, 9 covers 11790 through 11798, and 1792, 14 covers
		// 1792 through 1805.
		int[] otherPunctuation = new int[]
		{
			33, 3, 37, 3, 42, 1, 44, 1, 46, 2, 58, 2, 63,
			2, 92, 1, 161, 1, 183, 1, 191, 1, 894, 1, 903, 1, 1370, 6, 1417,
			1, 1472, 1, 1475, 1, 1478, 1, 1523, 2, 1545, 2, 1548, 2, 1563, 1,
			1566, 2, 1642, 4, 1748, 1, 1792, 14, 2039, 3, 2404, 2, 2416, 1,
			3572, 1, 3663, 1, 3674, 2, 3844, 15, 3973, 1, 4048, 5, 4170, 6,
			4347, 1, 4961, 8, 5741, 2, 5867, 3, 5941, 2, 6100, 3, 6104, 3,
			6144, 6, 6151, 4, 6468, 2, 6622, 2, 6686, 2, 7002, 7, 7227, 5,
			7294, 2, 8214, 2, 8224, 8, 8240, 9, 8251, 4, 8257, 3, 8263, 11,
			8275, 1, 8277, 10, 11513, 4, 11518, 2, 11776, 2, 11782, 3, 11787, 1,
			11790, 9, 11800, 2, 11803, 1, 11806, 2, 11818, 5, 11824, 1, 12289, 3,
			12349, 1, 12539, 1, 42509, 3, 42611, 1, 42622, 1, 43124, 4, 43214, 2,
			43310, 2, 43359, 1, 43612, 4, 65040, 7, 65049, 1, 65072, 1, 65093, 2,
			65097, 4, 65104, 3, 65108, 4, 65119, 3, 65128, 1, 65130, 2, 65281, 3,
			65285, 3, 65290, 1, 65292, 1, 65294, 2, 65306, 2, 65311, 2, 65340, 1,
			65377, 1, 65380, 2
		};
		for (int index = 0; index < otherPunctuation.Length; index += 2)
		{
			for (int code = otherPunctuation[index]; code < otherPunctuation[index] + otherPunctuation[index + 1]; code++)
			{
				SetProperty((char)code, 1, 17);
			}
		}
		// Writes value 18. The largest pairs are 8692, 268 (8692 through 8959) and 10750, 258
		// (10750 through 11007).
		int[] mathSymbols = new int[]
		{
			43, 1, 60, 3, 124, 1, 126, 1, 172, 1, 177, 1, 215, 1, 247, 1,
			1014, 1, 1542, 3, 8260, 1, 8274, 1, 8314, 3, 8330, 3, 8512, 5, 8523, 1,
			8592, 5, 8602, 2, 8608, 1, 8611, 1, 8614, 1, 8622, 1, 8654, 2, 8658, 1,
			8660, 1, 8692, 268, 8968, 4, 8992, 2, 9084, 1, 9115, 25, 9180, 6, 9655, 1,
			9665, 1, 9720, 8, 9839, 1, 10176, 5, 10183, 4, 10188, 1, 10192, 22, 10224, 16,
			10496, 131, 10649, 63, 10716, 32, 10750, 258, 11056, 21, 11079, 6, 64297, 1, 65122,
			1, 65124, 3, 65291, 1, 65308, 3, 65372, 1, 65374, 1, 65506, 1, 65513, 4
		};
		for (int index = 0; index < mathSymbols.Length; index += 2)
		{
			for (int code = mathSymbols[index]; code < mathSymbols[index] + mathSymbols[index + 1]; code++)
			{
				SetProperty((char)code, 1, 18);
			}
		}
		// Fourteen pairs write value 19; 8352, 22 covers 8352 through 8373.
		int[] currencySymbols = new int[28]
		{
			36, 1, 162, 4, 1547, 1, 2546, 2, 2801, 1, 3065, 1, 3647, 1,
			6107, 1, 8352, 22, 65020, 1, 65129, 1, 65284, 1, 65504, 2, 65509, 2
		};
		for (int index = 0; index < currencySymbols.Length; index += 2)
		{
			for (int code = currencySymbols[index]; code < currencySymbols[index] + currencySymbols[index + 1]; code++)
			{
				SetProperty((char)code, 1, 19);
			}
		}
		// Writes value 20. For example, 42752, 23 covers 42752 through 42774.
		int[] modifierSymbols = new int[]
		{
			94, 1, 96, 1, 168, 1, 175, 1, 180, 1, 184, 1, 706, 4, 722, 14,
			741, 7, 749, 1, 751, 17, 885, 1, 900, 2, 8125, 1, 8127, 3, 8141, 3,
			8157, 3, 8173, 3, 8189, 2, 12443, 2, 42752, 23, 42784, 2, 42889, 2, 65342, 1,
			65344, 1, 65507, 1
		};
		for (int index = 0; index < modifierSymbols.Length; index += 2)
		{
			for (int code = modifierSymbols[index]; code < modifierSymbols[index] + modifierSymbols[index + 1]; code++)
			{
				SetProperty((char)code, 1, 20);
			}
		}
		// Writes value 21. The pairs 10240, 256 and 13056, 256 each cover 256 chars: 10240 through
		// 10495 and 13056 through 13311.
		int[] otherSymbols = new int[]
		{
			166, 2, 169, 1, 174, 1, 176, 1, 182, 1, 1154, 1, 1550, 2, 1769, 1,
			1789, 2, 2038, 1, 2554, 1, 2928, 1, 3059, 6, 3066, 1, 3199, 1, 3313, 2,
			3449, 1, 3841, 3, 3859, 5, 3866, 6, 3892, 1, 3894, 1, 3896, 1, 4030, 8,
			4039, 6, 4046, 2, 4254, 2, 4960, 1, 5008, 10, 6464, 1, 6624, 32, 7009, 10,
			7028, 9, 8448, 2, 8451, 4, 8456, 2, 8468, 1, 8470, 3, 8478, 6, 8485, 1,
			8487, 1, 8489, 1, 8494, 1, 8506, 2, 8522, 1, 8524, 2, 8527, 1, 8597, 5,
			8604, 4, 8609, 2, 8612, 2, 8615, 7, 8623, 31, 8656, 2, 8659, 1, 8661, 31,
			8960, 8, 8972, 20, 8994, 7, 9003, 81, 9085, 30, 9140, 40, 9186, 6, 9216, 39,
			9280, 11, 9372, 78, 9472, 183, 9656, 9, 9666, 54, 9728, 111, 9840, 46, 9888, 29,
			9920, 4, 9985, 4, 9990, 4, 9996, 28, 10025, 35, 10061, 1, 10063, 4, 10070, 1,
			10072, 7, 10081, 7, 10132, 1, 10136, 24, 10161, 14, 10240, 256, 11008, 48, 11077, 2,
			11088, 5, 11493, 6, 11904, 26, 11931, 89, 12032, 214, 12272, 12, 12292, 1, 12306,
			2, 12320, 1, 12342, 2, 12350, 2, 12688, 2, 12694, 10, 12736, 36, 12800, 31, 12842,
			26, 12880, 1, 12896, 32, 12938, 39, 12992, 63, 13056, 256, 19904, 64, 42128, 55, 43048,
			4, 65021, 1, 65508, 1, 65512, 1, 65517, 2, 65532, 2
		};
		for (int index = 0; index < otherSymbols.Length; index += 2)
		{
			for (int code = otherSymbols[index]; code < otherSymbols[index] + otherSymbols[index + 1]; code++)
			{
				SetProperty((char)code, 1, 21);
			}
		}
		// Writes value 22. The pair 8192, 11 covers 8192 through 8202.
		int[] spaceSeparators = new int[16]
		{
			32, 1, 160, 1, 5760, 1, 6158, 1, 8192, 11, 8239, 1, 8287,
			1, 12288, 1
		};
		for (int index = 0; index < spaceSeparators.Length; index += 2)
		{
			for (int code = spaceSeparators[index]; code < spaceSeparators[index] + spaceSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 1, 22);
			}
		}
		// One char, 8232, gets value 23.
		int[] lineSeparators = new int[2] { 8232, 1 };
		for (int index = 0; index < lineSeparators.Length; index += 2)
		{
			for (int code = lineSeparators[index]; code < lineSeparators[index] + lineSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 1, 23);
			}
		}
		// One char, 8233, gets value 24.
		int[] paragraphSeparators = new int[2] { 8233, 1 };
		for (int index = 0; index < paragraphSeparators.Length; index += 2)
		{
			for (int code = paragraphSeparators[index]; code < paragraphSeparators[index] + paragraphSeparators[index + 1]; code++)
			{
				SetProperty((char)code, 1, 24);
			}
		}
		// Writes value 25: 0, 32 covers 0 through 31, and 127, 33 covers 127 through 159.
		int[] controls = new int[4] { 0, 32, 127, 33 };
		for (int index = 0; index < controls.Length; index += 2)
		{
			for (int code = controls[index]; code < controls[index] + controls[index + 1]; code++)
			{
				SetProperty((char)code, 1, 25);
			}
		}
		// Writes value 26. For example, 8234, 5 covers 8234 through 8238, and 65529, 3 covers
		// 65529 through 65531.
		int[] formats = new int[]
		{
			173, 1, 1536, 4, 1757, 1, 1807, 1, 6068, 2, 8203, 5, 8234, 5,
			8288, 5, 8298, 6, 65279, 1, 65529, 3
		};
		for (int index = 0; index < formats.Length; index += 2)
		{
			for (int code = formats[index]; code < formats[index] + formats[index + 1]; code++)
			{
				SetProperty((char)code, 1, 26);
			}
		}
		// Writes value 27 to exactly six chars: 55296, 56191, 56192, 56319, 56320 and 57343.
		int[] surrogates = new int[] { 55296, 1, 56191, 2, 56319, 2, 57343, 1 };
		for (int index = 0; index < surrogates.Length; index += 2)
		{
			for (int code = surrogates[index]; code < surrogates[index] + surrogates[index + 1]; code++)
			{
				SetProperty((char)code, 1, 27);
			}
		}
		// Writes value 28 to exactly two chars, 57344 and 63743.
		int[] privateUse = new int[4] { 57344, 1, 63743, 1 };
		for (int index = 0; index < privateUse.Length; index += 2)
		{
			for (int code = privateUse[index]; code < privateUse[index] + privateUse[index + 1]; code++)
			{
				SetProperty((char)code, 1, 28);
			}
		}
	}

	/// <summary>
	/// Writes byte 3 with values 1 to 16, one table per value in ascending order, using the same
	/// (start, count) scheme; chars in no table keep kind 0. Several tables interleave closely. For
	/// example, isolated forms cover 64512 through 64611, final 64612 through 64662, initial 64663
	/// through 64734, medial 64735 through 64756, and isolated again from 64757. Where ranges touch
	/// like this, any overlap would give the shared chars to whichever table runs later.
	/// </summary>
	private static void InitializeDecompositionKinds()
	{
		// Writes value 1. The pair 8458, 10 covers 8458 through 8467, and 64288, 10 covers 64288
		// through 64297.
		int[] fontVariants = new int[]
		{
			8450, 1, 8458, 10, 8469, 1, 8473, 5, 8484, 1, 8488, 1, 8492,
			2, 8495, 3, 8499, 2, 8505, 1, 8508, 5, 8517, 5, 64288, 10
		};
		for (int i = 0; i < fontVariants.Length; i += 2)
		{
			for (int j = fontVariants[i]; j < fontVariants[i] + fontVariants[i + 1]; j++)
			{
				SetProperty((char)j, 3, 1);
			}
		}
		// Five single chars get value 2.
		int[] noBreakVariants = new int[10] { 160, 1, 3852, 1, 8199, 1, 8209, 1, 8239, 1 };
		for (int k = 0; k < noBreakVariants.Length; k += 2)
		{
			for (int l = noBreakVariants[k]; l < noBreakVariants[k] + noBreakVariants[k + 1]; l++)
			{
				SetProperty((char)l, 3, 2);
			}
		}
		// Writes value 3. The pair 64663, 72 covers 64663 through 64734, and most other pairs are
		// single chars.
		int[] initialForms = new int[]
		{
			64340, 1, 64344, 1, 64348, 1, 64352, 1, 64356, 1, 64360, 1, 64364, 1, 64368, 1,
			64372, 1, 64376, 1, 64380, 1, 64384, 1, 64400, 1, 64404, 1, 64408, 1, 64412, 1,
			64418, 1, 64424, 1, 64428, 1, 64469, 1, 64486, 1, 64488, 1, 64504, 1, 64507, 1, 64510,
			1, 64663, 72, 64813, 7, 64848, 1, 64850, 6, 64857, 1, 64860, 2, 64864, 2, 64867, 1, 64869,
			1, 64872, 1, 64875, 1, 64877, 1, 64880, 1, 64882, 2, 64887, 1, 64893, 1, 64899, 1, 64902,
			1, 64904, 3, 64908, 4, 64914, 4, 64920, 1, 64925, 1, 64948, 2, 64952, 1, 64954, 1, 64963,
			3, 65163, 1, 65169, 1, 65175, 1, 65179, 1, 65183, 1, 65187, 1, 65191, 1, 65203, 1, 65207,
			1, 65211, 1, 65215, 1, 65219, 1, 65223, 1, 65227, 1, 65231, 1, 65235, 1, 65239, 1, 65243,
			1, 65247, 1, 65251, 1, 65255, 1, 65259, 1, 65267, 1
		};
		for (int m = 0; m < initialForms.Length; m += 2)
		{
			for (int n = initialForms[m]; n < initialForms[m] + initialForms[m + 1]; n++)
			{
				SetProperty((char)n, 3, 3);
			}
		}
		// Writes value 4. For example, 64735, 22 covers 64735 through 64756, and 64820, 8 covers
		// 64820 through 64827.
		int[] medialForms = new int[]
		{
			64341, 1, 64345, 1, 64349, 1, 64353, 1, 64357, 1, 64361, 1, 64365, 1, 64369, 1,
			64373, 1, 64377, 1, 64381, 1, 64385, 1, 64401, 1, 64405, 1, 64409, 1, 64413, 1,
			64419, 1, 64425, 1, 64429, 1, 64470, 1, 64487, 1, 64489, 1, 64511, 1, 64735, 22,
			64820, 8, 65137, 1, 65143, 1, 65145, 1, 65147, 1, 65149, 1, 65151, 1, 65164, 1,
			65170, 1, 65176, 1, 65180, 1, 65184, 1, 65188, 1, 65192, 1, 65204, 1, 65208, 1,
			65212, 1, 65216, 1, 65220, 1, 65224, 1, 65228, 1, 65232, 1, 65236, 1, 65240, 1,
			65244, 1, 65248, 1, 65252, 1, 65256, 1, 65260, 1, 65268, 1
		};
		for (int index = 0; index < medialForms.Length; index += 2)
		{
			for (int code = medialForms[index]; code < medialForms[index] + medialForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 4);
			}
		}
		// Writes value 5. For example, 64612, 51 covers 64612 through 64662, and 64926, 22 covers
		// 64926 through 64947.
		int[] finalForms = new int[]
		{
			64337, 1, 64339, 1, 64343, 1, 64347, 1, 64351, 1, 64355, 1, 64359, 1, 64363, 1,
			64367, 1, 64371, 1, 64375, 1, 64379, 1, 64383, 1, 64387, 1, 64389, 1, 64391, 1,
			64393, 1, 64395, 1, 64397, 1, 64399, 1, 64403, 1, 64407, 1, 64411, 1, 64415, 1,
			64417, 1, 64421, 1, 64423, 1, 64427, 1, 64431, 1, 64433, 1, 64468, 1, 64472, 1,
			64474, 1, 64476, 1, 64479, 1, 64481, 1, 64483, 1, 64485, 1, 64491, 1, 64493, 1,
			64495, 1, 64497, 1, 64499, 1, 64501, 1, 64503, 1, 64506, 1, 64509, 1, 64612, 51,
			64785, 28, 64828, 1, 64849, 1, 64856, 1, 64858, 2, 64862, 2, 64866, 1, 64868, 1,
			64870, 2, 64873, 2, 64876, 1, 64878, 2, 64881, 1, 64884, 3, 64888, 5, 64894, 5,
			64900, 2, 64903, 1, 64907, 1, 64918, 2, 64921, 4, 64926, 22, 64950, 2, 64953, 1,
			64955, 8, 64966, 2, 65154, 1, 65156, 1, 65158, 1, 65160, 1, 65162, 1, 65166, 1,
			65168, 1, 65172, 1, 65174, 1, 65178, 1, 65182, 1, 65186, 1, 65190, 1, 65194, 1,
			65196, 1, 65198, 1, 65200, 1, 65202, 1, 65206, 1, 65210, 1, 65214, 1, 65218, 1,
			65222, 1, 65226, 1, 65230, 1, 65234, 1, 65238, 1, 65242, 1, 65246, 1, 65250, 1,
			65254, 1, 65258, 1, 65262, 1, 65264, 1, 65266, 1, 65270, 1, 65272, 1, 65274, 1,
			65276, 1
		};
		for (int index = 0; index < finalForms.Length; index += 2)
		{
			for (int code = finalForms[index]; code < finalForms[index] + finalForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 5);
			}
		}
		// Writes value 6. The pair 64512, 100 covers 64512 through 64611, ending just before the
		// final-forms pair 64612, 51.
		int[] isolatedForms = new int[]
		{
			64336, 1, 64338, 1, 64342, 1, 64346, 1, 64350, 1, 64354, 1, 64358, 1, 64362, 1,
			64366, 1, 64370, 1, 64374, 1, 64378, 1, 64382, 1, 64386, 1, 64388, 1, 64390, 1,
			64392, 1, 64394, 1, 64396, 1, 64398, 1, 64402, 1, 64406, 1, 64410, 1, 64414, 1,
			64416, 1, 64420, 1, 64422, 1, 64426, 1, 64430, 1, 64432, 1, 64467, 1, 64471, 1,
			64473, 1, 64475, 1, 64477, 2, 64480, 1, 64482, 1, 64484, 1, 64490, 1, 64492, 1,
			64494, 1, 64496, 1, 64498, 1, 64500, 1, 64502, 1, 64505, 1, 64508, 1, 64512, 100,
			64757, 28, 64829, 1, 65008, 13, 65136, 1, 65138, 1, 65140, 1, 65142, 1, 65144, 1,
			65146, 1, 65148, 1, 65150, 1, 65152, 2, 65155, 1, 65157, 1, 65159, 1, 65161, 1,
			65165, 1, 65167, 1, 65171, 1, 65173, 1, 65177, 1, 65181, 1, 65185, 1, 65189, 1,
			65193, 1, 65195, 1, 65197, 1, 65199, 1, 65201, 1, 65205, 1, 65209, 1, 65213, 1,
			65217, 1, 65221, 1, 65225, 1, 65229, 1, 65233, 1, 65237, 1, 65241, 1, 65245, 1,
			65249, 1, 65253, 1, 65257, 1, 65261, 1, 65263, 1, 65265, 1, 65269, 1, 65271, 1,
			65273, 1, 65275, 1
		};
		for (int index = 0; index < isolatedForms.Length; index += 2)
		{
			for (int code = isolatedForms[index]; code < isolatedForms[index] + isolatedForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 6);
			}
		}
		// Five pairs write value 7. The pair 9312, 20 ends at 9331, one before the compatibility
		// pair 9332, 66 starts.
		int[] circledForms = new int[10]
		{
			9312, 20, 9398, 53, 12881, 46, 12928, 64, 13008, 47
		};
		for (int index = 0; index < circledForms.Length; index += 2)
		{
			for (int code = circledForms[index]; code < circledForms[index] + circledForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 7);
			}
		}
		// Writes value 8. The pair 8308, 12 covers 8308 through 8319, and the subscripts table
		// starts at 8320.
		int[] superscripts = new int[]
		{
			170, 1, 178, 2, 185, 2, 688, 9, 736, 5, 4348, 1, 7468, 3, 7472,
			11, 7484, 18, 7503, 19, 7544, 1, 7579, 37, 8304, 2, 8308, 12, 8480, 1,
			8482, 1, 11389, 1, 11631, 1, 12690, 14, 42864, 1
		};
		for (int index = 0; index < superscripts.Length; index += 2)
		{
			for (int code = superscripts[index]; code < superscripts[index] + superscripts[index + 1]; code++)
			{
				SetProperty((char)code, 3, 8);
			}
		}
		// Writes value 9: 8320, 15 covers 8320 through 8334, and 8336, 5 covers 8336 through 8340.
		int[] subscripts = new int[] { 7522, 9, 8320, 15, 8336, 5, 11388, 1 };
		for (int index = 0; index < subscripts.Length; index += 2)
		{
			for (int code = subscripts[index]; code < subscripts[index] + subscripts[index + 1]; code++)
			{
				SetProperty((char)code, 3, 9);
			}
		}
		// Writes value 10. The pair 65072, 21 covers 65072 through 65092.
		int[] verticalForms = new int[]
		{
			12447, 1, 12543, 1, 65040, 10, 65072, 21, 65095, 2
		};
		for (int index = 0; index < verticalForms.Length; index += 2)
		{
			for (int code = verticalForms[index]; code < verticalForms[index] + verticalForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 10);
			}
		}
		// Writes value 11. The pair 65281, 96 covers 65281 through 65376, and the narrow table
		// starts at 65377.
		int[] wideForms = new int[] { 12288, 1, 65281, 96, 65504, 7 };
		for (int index = 0; index < wideForms.Length; index += 2)
		{
			for (int code = wideForms[index]; code < wideForms[index] + wideForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 11);
			}
		}
		// Writes value 12. The pair 65377, 94 covers 65377 through 65470.
		int[] narrowForms = new int[12]
		{
			65377, 94, 65474, 6, 65482, 6, 65490, 6, 65498, 3,
			65512, 7
		};
		for (int index = 0; index < narrowForms.Length; index += 2)
		{
			for (int code = narrowForms[index]; code < narrowForms[index] + narrowForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 12);
			}
		}
		// Writes value 13. The pair 65108, 19 covers 65108 through 65126.
		int[] smallForms = new int[] { 65104, 3, 65108, 19, 65128, 4 };
		for (int index = 0; index < smallForms.Length; index += 2)
		{
			for (int code = smallForms[index]; code < smallForms[index] + smallForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 13);
			}
		}
		// Writes value 14. The pair 13169, 111 covers 13169 through 13279, between compatibility
		// pairs ending at 13168 and starting at 13280.
		int[] squaredForms = new int[]
		{
			12880, 1, 13004, 4, 13056, 88, 13169, 111, 13311, 1
		};
		for (int index = 0; index < squaredForms.Length; index += 2)
		{
			for (int code = squaredForms[index]; code < squaredForms[index] + squaredForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 14);
			}
		}
		// Writes value 15: 188, 3 covers 188 through 190, and 8531, 13 covers 8531 through 8543,
		// just before the compatibility pair 8544, 32.
		int[] fractions = new int[] { 188, 3, 8531, 13 };
		for (int index = 0; index < fractions.Length; index += 2)
		{
			for (int code = fractions[index]; code < fractions[index] + fractions[index + 1]; code++)
			{
				SetProperty((char)code, 3, 15);
			}
		}
		// Writes value 16. This is the last decomposition table, so it keeps any char it shares
		// with an earlier one; 9332, 66 covers 9332 through 9397.
		int[] compatibilityForms = new int[]
		{
			168, 1, 175, 1, 180, 2, 184, 1, 306, 2, 319, 2, 329, 1, 383, 1,
			452, 9, 497, 3, 728, 6, 890, 1, 900, 1, 976, 3, 981, 2, 1008, 3,
			1012, 2, 1017, 1, 1415, 1, 1653, 4, 3635, 1, 3763, 1, 3804, 2, 3959, 1,
			3961, 1, 7834, 1, 8125, 1, 8127, 2, 8190, 1, 8194, 5, 8200, 3, 8215, 1,
			8228, 3, 8243, 2, 8246, 2, 8252, 1, 8254, 1, 8263, 3, 8279, 1, 8287, 1,
			8360, 1, 8448, 2, 8451, 1, 8453, 3, 8457, 1, 8470, 1, 8481, 1, 8501, 4,
			8507, 1, 8544, 32, 8748, 2, 8751, 2, 9332, 66, 10764, 1, 10868, 3, 11935, 1,
			12019, 1, 12032, 214, 12342, 1, 12344, 3, 12443, 2, 12593, 94, 12800, 31, 12832,
			36, 12992, 12, 13144, 25, 13280, 31, 64256, 7, 64275, 5, 64335, 1, 65097, 7
		};
		for (int index = 0; index < compatibilityForms.Length; index += 2)
		{
			for (int code = compatibilityForms[index]; code < compatibilityForms[index] + compatibilityForms[index + 1]; code++)
			{
				SetProperty((char)code, 3, 16);
			}
		}
	}

	private static void InitializeCombiningClasses()
	{
		SetProperty('\u0300', 2, 230);
		SetProperty('\u0301', 2, 230);
		SetProperty('\u0302', 2, 230);
		SetProperty('\u0303', 2, 230);
		SetProperty('\u0304', 2, 230);
		SetProperty('\u0305', 2, 230);
		SetProperty('\u0306', 2, 230);
		SetProperty('\u0307', 2, 230);
		SetProperty('\u0308', 2, 230);
		SetProperty('\u0309', 2, 230);
		SetProperty('\u030a', 2, 230);
		SetProperty('\u030b', 2, 230);
		SetProperty('\u030c', 2, 230);
		SetProperty('\u030d', 2, 230);
		SetProperty('\u030e', 2, 230);
		SetProperty('\u030f', 2, 230);
		SetProperty('\u0310', 2, 230);
		SetProperty('\u0311', 2, 230);
		SetProperty('\u0312', 2, 230);
		SetProperty('\u0313', 2, 230);
		SetProperty('\u0314', 2, 230);
		SetProperty('\u0315', 2, 232);
		SetProperty('\u0316', 2, 220);
		SetProperty('\u0317', 2, 220);
		SetProperty('\u0318', 2, 220);
		SetProperty('\u0319', 2, 220);
		SetProperty('\u031a', 2, 232);
		SetProperty('\u031b', 2, 216);
		SetProperty('\u031c', 2, 220);
		SetProperty('\u031d', 2, 220);
		SetProperty('\u031e', 2, 220);
		SetProperty('\u031f', 2, 220);
		SetProperty('\u0320', 2, 220);
		SetProperty('\u0321', 2, 202);
		SetProperty('\u0322', 2, 202);
		SetProperty('\u0323', 2, 220);
		SetProperty('\u0324', 2, 220);
		SetProperty('\u0325', 2, 220);
		SetProperty('\u0326', 2, 220);
		SetProperty('\u0327', 2, 202);
		SetProperty('\u0328', 2, 202);
		SetProperty('\u0329', 2, 220);
		SetProperty('\u032a', 2, 220);
		SetProperty('\u032b', 2, 220);
		SetProperty('\u032c', 2, 220);
		SetProperty('\u032d', 2, 220);
		SetProperty('\u032e', 2, 220);
		SetProperty('\u032f', 2, 220);
		SetProperty('\u0330', 2, 220);
		SetProperty('\u0331', 2, 220);
		SetProperty('\u0332', 2, 220);
		SetProperty('\u0333', 2, 220);
		SetProperty('\u0334', 2, 1);
		SetProperty('\u0335', 2, 1);
		SetProperty('\u0336', 2, 1);
		SetProperty('\u0337', 2, 1);
		SetProperty('\u0338', 2, 1);
		SetProperty('\u0339', 2, 220);
		SetProperty('\u033a', 2, 220);
		SetProperty('\u033b', 2, 220);
		SetProperty('\u033c', 2, 220);
		SetProperty('\u033d', 2, 230);
		SetProperty('\u033e', 2, 230);
		SetProperty('\u033f', 2, 230);
		SetProperty('\u0340', 2, 230);
		SetProperty('\u0341', 2, 230);
		SetProperty('\u0342', 2, 230);
		SetProperty('\u0343', 2, 230);
		SetProperty('\u0344', 2, 230);
		SetProperty('\u0345', 2, 240);
		SetProperty('\u0346', 2, 230);
		SetProperty('\u0347', 2, 220);
		SetProperty('\u0348', 2, 220);
		SetProperty('\u0349', 2, 220);
		SetProperty('\u034a', 2, 230);
		SetProperty('\u034b', 2, 230);
		SetProperty('\u034c', 2, 230);
		SetProperty('\u034d', 2, 220);
		SetProperty('\u034e', 2, 220);
		SetProperty('\u0350', 2, 230);
		SetProperty('\u0351', 2, 230);
		SetProperty('\u0352', 2, 230);
		SetProperty('\u0353', 2, 220);
		SetProperty('\u0354', 2, 220);
		SetProperty('\u0355', 2, 220);
		SetProperty('\u0356', 2, 220);
		SetProperty('\u0357', 2, 230);
		SetProperty('\u0358', 2, 232);
		SetProperty('\u0359', 2, 220);
		SetProperty('\u035a', 2, 220);
		SetProperty('\u035b', 2, 230);
		// 233 and 234 alternate across this short run.
		SetProperty('\u035c', 2, 233);
		SetProperty('\u035d', 2, 234);
		SetProperty('\u035e', 2, 234);
		SetProperty('\u035f', 2, 233);
		SetProperty('\u0360', 2, 234);
		SetProperty('\u0361', 2, 234);
		SetProperty('\u0362', 2, 233);
		SetProperty('\u0363', 2, 230);
		SetProperty('\u0364', 2, 230);
		SetProperty('\u0365', 2, 230);
		SetProperty('\u0366', 2, 230);
		SetProperty('\u0367', 2, 230);
		SetProperty('\u0368', 2, 230);
		SetProperty('\u0369', 2, 230);
		SetProperty('\u036a', 2, 230);
		SetProperty('\u036b', 2, 230);
		SetProperty('\u036c', 2, 230);
		SetProperty('\u036d', 2, 230);
		SetProperty('\u036e', 2, 230);
		SetProperty('\u036f', 2, 230);
		// These five chars all get 230.
		SetProperty('҃', 2, 230);
		SetProperty('҄', 2, 230);
		SetProperty('҅', 2, 230);
		SetProperty('҆', 2, 230);
		SetProperty('҇', 2, 230);
		SetProperty('\u0591', 2, 220);
		SetProperty('\u0592', 2, 230);
		SetProperty('\u0593', 2, 230);
		SetProperty('\u0594', 2, 230);
		SetProperty('\u0595', 2, 230);
		SetProperty('\u0596', 2, 220);
		SetProperty('\u0597', 2, 230);
		SetProperty('\u0598', 2, 230);
		SetProperty('\u0599', 2, 230);
		// 222 appears here and again a few lines below, among runs of 220 and 230.
		SetProperty('֚', 2, 222);
		SetProperty('֛', 2, 220);
		SetProperty('֜', 2, 230);
		SetProperty('֝', 2, 230);
		SetProperty('֞', 2, 230);
		SetProperty('֟', 2, 230);
		SetProperty('֠', 2, 230);
		SetProperty('֡', 2, 230);
		SetProperty('֢', 2, 220);
		SetProperty('֣', 2, 220);
		SetProperty('֤', 2, 220);
		SetProperty('֥', 2, 220);
		SetProperty('֦', 2, 220);
		SetProperty('֧', 2, 220);
		SetProperty('֨', 2, 230);
		SetProperty('֩', 2, 230);
		SetProperty('֪', 2, 220);
		SetProperty('֫', 2, 230);
		SetProperty('֬', 2, 230);
		SetProperty('֭', 2, 222);
		SetProperty('֮', 2, 228);
		SetProperty('֯', 2, 230);
		// From here the values rise one per char from 10 to 25, with two consecutive chars both
		// getting 19.
		SetProperty('ְ', 2, 10);
		SetProperty('ֱ', 2, 11);
		SetProperty('ֲ', 2, 12);
		SetProperty('ֳ', 2, 13);
		SetProperty('ִ', 2, 14);
		SetProperty('ֵ', 2, 15);
		SetProperty('ֶ', 2, 16);
		SetProperty('ַ', 2, 17);
		SetProperty('ָ', 2, 18);
		SetProperty('ֹ', 2, 19);
		SetProperty('ֺ', 2, 19);
		SetProperty('ֻ', 2, 20);
		SetProperty('ּ', 2, 21);
		SetProperty('ֽ', 2, 22);
		SetProperty('ֿ', 2, 23);
		SetProperty('ׁ', 2, 24);
		SetProperty('ׂ', 2, 25);
		SetProperty('ׄ', 2, 230);
		SetProperty('ׅ', 2, 220);
		SetProperty('ׇ', 2, 18);
		SetProperty('ؐ', 2, 230);
		SetProperty('ؑ', 2, 230);
		SetProperty('ؒ', 2, 230);
		SetProperty('ؓ', 2, 230);
		SetProperty('ؔ', 2, 230);
		SetProperty('ؕ', 2, 230);
		SetProperty('ؖ', 2, 230);
		SetProperty('ؗ', 2, 230);
		// Three chars get 30, 31 and 32, the same values given to three of the chars in the next
		// ascending run.
		SetProperty('ؘ', 2, 30);
		SetProperty('ؙ', 2, 31);
		SetProperty('ؚ', 2, 32);
		// Ascending values 27 through 34, one per char, followed by 230 and 220 for the chars
		// after them.
		SetProperty('ً', 2, 27);
		SetProperty('ٌ', 2, 28);
		SetProperty('ٍ', 2, 29);
		SetProperty('َ', 2, 30);
		SetProperty('ُ', 2, 31);
		SetProperty('ِ', 2, 32);
		SetProperty('ّ', 2, 33);
		SetProperty('ْ', 2, 34);
		SetProperty('ٓ', 2, 230);
		SetProperty('ٔ', 2, 230);
		SetProperty('ٕ', 2, 220);
		SetProperty('ٖ', 2, 220);
		SetProperty('ٗ', 2, 230);
		SetProperty('٘', 2, 230);
		SetProperty('ٙ', 2, 230);
		SetProperty('ٚ', 2, 230);
		SetProperty('ٛ', 2, 230);
		SetProperty('ٜ', 2, 220);
		SetProperty('ٝ', 2, 230);
		SetProperty('ٞ', 2, 230);
		// One char gets 35.
		SetProperty('ٰ', 2, 35);
		SetProperty('ۖ', 2, 230);
		SetProperty('ۗ', 2, 230);
		SetProperty('ۘ', 2, 230);
		SetProperty('ۙ', 2, 230);
		SetProperty('ۚ', 2, 230);
		SetProperty('ۛ', 2, 230);
		SetProperty('ۜ', 2, 230);
		SetProperty('۟', 2, 230);
		SetProperty('۠', 2, 230);
		SetProperty('ۡ', 2, 230);
		SetProperty('ۢ', 2, 230);
		SetProperty('ۣ', 2, 220);
		SetProperty('ۤ', 2, 230);
		SetProperty('ۧ', 2, 230);
		SetProperty('ۨ', 2, 230);
		SetProperty('۪', 2, 220);
		SetProperty('۫', 2, 230);
		SetProperty('۬', 2, 230);
		SetProperty('ۭ', 2, 220);
		// One char gets 36, followed by a run alternating 230 and 220.
		SetProperty('ܑ', 2, 36);
		SetProperty('ܰ', 2, 230);
		SetProperty('ܱ', 2, 220);
		SetProperty('ܲ', 2, 230);
		SetProperty('ܳ', 2, 230);
		SetProperty('ܴ', 2, 220);
		SetProperty('ܵ', 2, 230);
		SetProperty('ܶ', 2, 230);
		SetProperty('ܷ', 2, 220);
		SetProperty('ܸ', 2, 220);
		SetProperty('ܹ', 2, 220);
		SetProperty('ܺ', 2, 230);
		SetProperty('ܻ', 2, 220);
		SetProperty('ܼ', 2, 220);
		SetProperty('ܽ', 2, 230);
		SetProperty('ܾ', 2, 220);
		SetProperty('ܿ', 2, 230);
		SetProperty('݀', 2, 230);
		SetProperty('݁', 2, 230);
		SetProperty('݂', 2, 220);
		SetProperty('݃', 2, 230);
		SetProperty('݄', 2, 220);
		SetProperty('݅', 2, 230);
		SetProperty('݆', 2, 220);
		SetProperty('݇', 2, 230);
		SetProperty('݈', 2, 220);
		SetProperty('݉', 2, 230);
		SetProperty('݊', 2, 230);
		// These chars get 230, except one that gets 220.
		SetProperty('߫', 2, 230);
		SetProperty('߬', 2, 230);
		SetProperty('߭', 2, 230);
		SetProperty('߮', 2, 230);
		SetProperty('߯', 2, 230);
		SetProperty('߰', 2, 230);
		SetProperty('߱', 2, 230);
		SetProperty('߲', 2, 220);
		SetProperty('߳', 2, 230);
		SetProperty('\u093c', 2, 7);
		SetProperty('\u094d', 2, 9);
		SetProperty('॑', 2, 230);
		SetProperty('॒', 2, 220);
		SetProperty('॓', 2, 230);
		SetProperty('॔', 2, 230);
		SetProperty('\u09bc', 2, 7);
		SetProperty('\u09cd', 2, 9);
		SetProperty('\u0a3c', 2, 7);
		SetProperty('\u0a4d', 2, 9);
		SetProperty('\u0abc', 2, 7);
		SetProperty('\u0acd', 2, 9);
		SetProperty('\u0b3c', 2, 7);
		SetProperty('\u0b4d', 2, 9);
		// These two chars get only 9, with no 7 partner.
		SetProperty('\u0bcd', 2, 9);
		SetProperty('\u0c4d', 2, 9);
		// Two single chars get 84 and 91.
		SetProperty('ౕ', 2, 84);
		SetProperty('ౖ', 2, 91);
		SetProperty('಼', 2, 7);
		SetProperty('್', 2, 9);
		SetProperty('\u0d4d', 2, 9);
		SetProperty('\u0dca', 2, 9);
		// Values 103 and 107 follow, with 9 between them.
		SetProperty('ุ', 2, 103);
		SetProperty('ู', 2, 103);
		SetProperty('ฺ', 2, 9);
		SetProperty('่', 2, 107);
		SetProperty('้', 2, 107);
		SetProperty('๊', 2, 107);
		SetProperty('๋', 2, 107);
		// Values 118 and 122 each cover a short run.
		SetProperty('ຸ', 2, 118);
		SetProperty('ູ', 2, 118);
		SetProperty('່', 2, 122);
		SetProperty('້', 2, 122);
		SetProperty('໊', 2, 122);
		SetProperty('໋', 2, 122);
		SetProperty('༘', 2, 220);
		SetProperty('༙', 2, 220);
		SetProperty('༵', 2, 220);
		SetProperty('༷', 2, 220);
		// One char gets 216, the only value near it that is not 220.
		SetProperty('༹', 2, 216);
		// Values 129, 130 and 132, with 130 repeated across five chars.
		SetProperty('ཱ', 2, 129);
		SetProperty('ི', 2, 130);
		SetProperty('ུ', 2, 132);
		SetProperty('ེ', 2, 130);
		SetProperty('ཻ', 2, 130);
		SetProperty('ོ', 2, 130);
		SetProperty('ཽ', 2, 130);
		SetProperty('ྀ', 2, 130);
		SetProperty('ྂ', 2, 230);
		SetProperty('ྃ', 2, 230);
		SetProperty('྄', 2, 9);
		SetProperty('྆', 2, 230);
		SetProperty('྇', 2, 230);
		SetProperty('࿆', 2, 220);
		// 7 and 9 again, followed by a few 9s for single chars.
		SetProperty('့', 2, 7);
		SetProperty('္', 2, 9);
		SetProperty('်', 2, 9);
		SetProperty('ႍ', 2, 220);
		SetProperty('፟', 2, 230);
		SetProperty('᜔', 2, 9);
		SetProperty('᜴', 2, 9);
		SetProperty('្', 2, 9);
		SetProperty('៝', 2, 230);
		// 228, 222, 230 and 220 appear within a few chars.
		SetProperty('ᢩ', 2, 228);
		SetProperty('᤹', 2, 222);
		SetProperty('᤺', 2, 230);
		SetProperty('᤻', 2, 220);
		SetProperty('ᨗ', 2, 230);
		SetProperty('ᨘ', 2, 220);
		SetProperty('᬴', 2, 7);
		SetProperty('᭄', 2, 9);
		SetProperty('᭫', 2, 230);
		SetProperty('᭬', 2, 220);
		SetProperty('᭭', 2, 230);
		SetProperty('᭮', 2, 230);
		SetProperty('᭯', 2, 230);
		SetProperty('᭰', 2, 230);
		SetProperty('᭱', 2, 230);
		SetProperty('᭲', 2, 230);
		SetProperty('᭳', 2, 230);
		SetProperty('᮪', 2, 9);
		SetProperty('᰷', 2, 7);
		// A long run mostly at 230, broken by 220, 234, 214 and 202 for single chars.
		SetProperty('᷀', 2, 230);
		SetProperty('᷁', 2, 230);
		SetProperty('᷂', 2, 220);
		SetProperty('᷃', 2, 230);
		SetProperty('᷄', 2, 230);
		SetProperty('᷅', 2, 230);
		SetProperty('᷆', 2, 230);
		SetProperty('᷇', 2, 230);
		SetProperty('᷈', 2, 230);
		SetProperty('᷉', 2, 230);
		SetProperty('᷊', 2, 220);
		SetProperty('᷋', 2, 230);
		SetProperty('᷌', 2, 230);
		SetProperty('᷍', 2, 234);
		SetProperty('᷎', 2, 214);
		SetProperty('᷏', 2, 220);
		SetProperty('᷐', 2, 202);
		SetProperty('᷑', 2, 230);
		SetProperty('᷒', 2, 230);
		SetProperty('ᷓ', 2, 230);
		SetProperty('ᷔ', 2, 230);
		SetProperty('ᷕ', 2, 230);
		SetProperty('ᷖ', 2, 230);
		SetProperty('ᷗ', 2, 230);
		SetProperty('ᷘ', 2, 230);
		SetProperty('ᷙ', 2, 230);
		SetProperty('ᷚ', 2, 230);
		SetProperty('ᷛ', 2, 230);
		SetProperty('ᷜ', 2, 230);
		SetProperty('ᷝ', 2, 230);
		SetProperty('ᷞ', 2, 230);
		SetProperty('ᷟ', 2, 230);
		SetProperty('ᷠ', 2, 230);
		SetProperty('ᷡ', 2, 230);
		SetProperty('ᷢ', 2, 230);
		SetProperty('ᷣ', 2, 230);
		SetProperty('ᷤ', 2, 230);
		SetProperty('ᷥ', 2, 230);
		SetProperty('ᷦ', 2, 230);
		SetProperty('᷾', 2, 230);
		SetProperty('᷿', 2, 220);
		// 230 and 1 are interleaved here, and several chars in this block get 1.
		SetProperty('⃐', 2, 230);
		SetProperty('⃑', 2, 230);
		SetProperty('⃒', 2, 1);
		SetProperty('⃓', 2, 1);
		SetProperty('⃔', 2, 230);
		SetProperty('⃕', 2, 230);
		SetProperty('⃖', 2, 230);
		SetProperty('⃗', 2, 230);
		SetProperty('⃘', 2, 1);
		SetProperty('⃙', 2, 1);
		SetProperty('⃚', 2, 1);
		SetProperty('⃛', 2, 230);
		SetProperty('⃜', 2, 230);
		SetProperty('⃡', 2, 230);
		SetProperty('⃥', 2, 1);
		SetProperty('⃦', 2, 1);
		SetProperty('⃧', 2, 230);
		SetProperty('⃨', 2, 220);
		SetProperty('⃩', 2, 230);
		SetProperty('⃪', 2, 1);
		SetProperty('⃫', 2, 1);
		SetProperty('⃬', 2, 220);
		SetProperty('⃭', 2, 220);
		SetProperty('⃮', 2, 220);
		SetProperty('⃯', 2, 220);
		SetProperty('⃰', 2, 230);
		// This run all gets 230.
		SetProperty('ⷠ', 2, 230);
		SetProperty('ⷡ', 2, 230);
		SetProperty('ⷢ', 2, 230);
		SetProperty('ⷣ', 2, 230);
		SetProperty('ⷤ', 2, 230);
		SetProperty('ⷥ', 2, 230);
		SetProperty('ⷦ', 2, 230);
		SetProperty('ⷧ', 2, 230);
		SetProperty('ⷨ', 2, 230);
		SetProperty('ⷩ', 2, 230);
		SetProperty('ⷪ', 2, 230);
		SetProperty('ⷫ', 2, 230);
		SetProperty('ⷬ', 2, 230);
		SetProperty('ⷭ', 2, 230);
		SetProperty('ⷮ', 2, 230);
		SetProperty('ⷯ', 2, 230);
		SetProperty('ⷰ', 2, 230);
		SetProperty('ⷱ', 2, 230);
		SetProperty('ⷲ', 2, 230);
		SetProperty('ⷳ', 2, 230);
		SetProperty('ⷴ', 2, 230);
		SetProperty('ⷵ', 2, 230);
		SetProperty('ⷶ', 2, 230);
		SetProperty('ⷷ', 2, 230);
		SetProperty('ⷸ', 2, 230);
		SetProperty('ⷹ', 2, 230);
		SetProperty('ⷺ', 2, 230);
		SetProperty('ⷻ', 2, 230);
		SetProperty('ⷼ', 2, 230);
		SetProperty('ⷽ', 2, 230);
		SetProperty('ⷾ', 2, 230);
		SetProperty('ⷿ', 2, 230);
		// Six chars get 218, 228, 232, 222, 224 and 224.
		SetProperty('〪', 2, 218);
		SetProperty('〫', 2, 228);
		SetProperty('〬', 2, 232);
		SetProperty('〭', 2, 222);
		SetProperty('〮', 2, 224);
		SetProperty('〯', 2, 224);
		// Two chars get 8.
		SetProperty('゙', 2, 8);
		SetProperty('゚', 2, 8);
		SetProperty('꙯', 2, 230);
		SetProperty('꙼', 2, 230);
		SetProperty('꙽', 2, 230);
		// Single chars get 9 or 220.
		SetProperty('꠆', 2, 9);
		SetProperty('꣄', 2, 9);
		SetProperty('꤫', 2, 220);
		SetProperty('꤬', 2, 220);
		SetProperty('꤭', 2, 220);
		SetProperty('꥓', 2, 9);
		// One char gets 26.
		SetProperty('ﬞ', 2, 26);
		// The final seven chars all get 230.
		SetProperty('︠', 2, 230);
		SetProperty('︡', 2, 230);
		SetProperty('︢', 2, 230);
		SetProperty('︣', 2, 230);
		SetProperty('︤', 2, 230);
		SetProperty('︥', 2, 230);
		SetProperty('︦', 2, 230);
	}
}
