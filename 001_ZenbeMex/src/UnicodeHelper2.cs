using System;
using System.Text;

/// <summary>
/// Provides support for Unicode surrogate pairs.
/// </summary>
internal static class UnicodeHelper2
{
	/// <summary>
	/// Reverses UTF-16 text while keeping each surrogate pair in lead-then-trail order. Null, empty
	/// and one-char strings come back unchanged.
	/// </summary>
	public static string ReverseKeepingPairs(string text)
	{
		if (text == null || text.Length <= 1) return text;

		char[] chars = text.ToCharArray();
		Array.Reverse(chars);

		// After the reversal a pair appears as trail-then-lead, so each such adjacent couple is
		// swapped back. The extra i++ skips the char just fixed so it is not paired again.
		for (int i = 0; i < chars.Length - 1; i++)
		{
			if (IsLowSurrogate(chars[i]) && IsHighSurrogate(chars[i + 1]))
			{
				char temp = chars[i];
				chars[i] = chars[i + 1];
				chars[i + 1] = temp;
				i++;
			}
		}

		return new string(chars);
	}
	/// <summary>
	/// Builds the UTF-16 string for a code point, one char for the BMP and two for supplementary
	/// points. Throws for negative values or values above 0x10FFFF.
	/// </summary>
	public static string CodePointToString(int codePoint)
	{
		if (!IsValidCodePoint(codePoint))
			throw new ArgumentOutOfRangeException("codePoint");

		if (IsSupplementary(codePoint))
		{
			// Example: 0x1F600 - 0x10000 = 0xF600, so lead = 0xF600 / 0x400 + 0xD800 = 0xD83D and
			// trail = 0xF600 % 0x400 + 0xDC00 = 0xDE00.
			char lead = (char)((codePoint - 0x10000) / 0x400 + 0xD800);
			char trail = (char)((codePoint - 0x10000) % 0x400 + 0xDC00);
			return new string(new char[] { lead, trail });
		}

		// A lone surrogate value below 0x10000 is valid here and comes back as a single unpaired
		// char.
		return new string((char)codePoint, 1);
	}

	/// <summary>
	/// Same encoding as CodePointToString, but it appends to an existing builder instead of
	/// creating a string.
	/// </summary>
	public static void AppendCodePoint(StringBuilder str, int codePoint)
	{
		if (!IsValidCodePoint(codePoint))
			throw new ArgumentOutOfRangeException("codePoint");

		if (IsSupplementary(codePoint))
		{
			char lead = (char)((codePoint - 0x10000) / 0x400 + 0xD800);
			char trail = (char)((codePoint - 0x10000) % 0x400 + 0xDC00);
			str.Append(lead);
			str.Append(trail);
			return;
		}

		str.Append((char)codePoint);
	}

	/// <summary>
	/// Number of UTF-16 chars the code point takes, 1 or 2.
	/// </summary>
	public static int GetCharCount(int codePoint)
	{
		if (!IsValidCodePoint(codePoint)) throw new ArgumentOutOfRangeException("codePoint");
		return IsSupplementary(codePoint) ? 2 : 1;
	}

	/// <summary>
	/// Inverse of the split in CodePointToString. Example: 0xD83D and 0xDE00 give 0x3D * 0x400 +
	/// 0x200 + 0x10000 = 0x1F600.
	/// </summary>
	public static int CombineSurrogates(char lead, char trail)
	{
		if (!IsHighSurrogate(lead)) throw new ArgumentOutOfRangeException("lead");

		if (!IsLowSurrogate(trail)) throw new ArgumentOutOfRangeException("trail");

		return (lead - 0xD800) * 0x400 + (trail - 0xDC00) + 0x10000;
	}

	/// <summary>
	/// Returns the full code point when index starts a valid pair. Otherwise it returns the single
	/// char, including a lone surrogate or a trail found mid-pair.
	/// </summary>
	public static int GetCodePointAt(string s, int index)
	{
		if (s == null) throw new ArgumentNullException("s");

		if (index < 0 || index >= s.Length) throw new ArgumentOutOfRangeException("index");

		return !IsSurrogatePairAt(s, index) ? s[index] : CombineSurrogates(s[index], s[index + 1]);
	}

	public static bool IsSurrogatePairAt(string s, int index)
	{
		if (s == null) throw new ArgumentNullException("s");

		if (index < 0 || index >= s.Length) throw new ArgumentOutOfRangeException("index");

		// The bounds check on index + 1 makes a high surrogate at the end of the string count as
		// unpaired.
		return IsHighSurrogate(s[index]) && index + 1 < s.Length && IsLowSurrogate(s[index + 1]);
	}

	public static bool IsValidCodePoint(int codePoint)
	{
		// The uint cast turns negative values into large numbers, so one comparison rejects both
		// negatives and values above 0x10FFFF.
		return (((uint)codePoint) <= 0x10FFFF);
	}

	public static bool IsSupplementary(int codePoint)
	{
		return codePoint >= 0x10000 && !(codePoint > 0x10FFFF);
	}

	public static bool IsSurrogate(char ch)
	{
		return IsSurrogateRange(ch);
	}

	public static bool IsSurrogateRange(int codePoint)
	{
		return codePoint >= 0xD800 && !(codePoint > 0xDFFF);
	}

	public static bool IsHighSurrogate(char ch)
	{
		return ch >= 0xD800 && ch <= 0xDBFF;
	}

	public static bool IsLowSurrogate(char ch)
	{
		return ch >= 0xDC00 && ch <= 0xDFFF;
	}

	/// <summary>
	/// Despite the name, this replaces each char with its BracketMirror counterpart. The input
	/// string itself is returned when no char changes, so nothing is allocated in that case.
	/// </summary>
	public static string ToLowerChars(string s)
	{
		bool mustCopy = false;
		string returnv;
		char[] c1;

		for (int i = 0; i < s.Length; i++)
		{
			if (BracketMirror.MirrorBracket(s[i]) != s[i])
			{
				mustCopy = true;
				break;
			}
		}

		if (!mustCopy)
			return s;

		c1 = new char[s.Length];
		for (int i = 0; i < s.Length; i++)
		{
			c1[i] = BracketMirror.MirrorBracket(s[i]);
		}

		returnv = new string(c1);
		return returnv;
	}

	/// <summary>
	/// Decimal bounds: 1536-1791 is U+0600-06FF, 1872-1983 is U+0750-07BF, 2208-2303 is
	/// U+08A0-08FF, 64336-65023 is U+FB50-FDFF, and 65136-65279 is U+FE70-FEFF.
	/// </summary>
	public static bool IsArabicRange(int page)
	{
		return (page >= 1536 && page <= 1791) || (page >= 1872 && page <= 1919) || (page >= 1920 && page <= 1983) || (page >= 2208 && page <= 2303) || (page >= 64336 && page <= 65023) || (page >= 65136 && page <= 65279);
	}

	/// <summary>
	/// U+0E00 through U+0E7F.
	/// </summary>
	public static bool IsThaiRange(int character)
	{
		return character >= 3584 && character <= 3711;
	}

	/// <summary>
	/// U+1800 through U+18FF.
	/// </summary>
	public static bool IsMongolianRange(int character)
	{
		return character >= 6144 && character <= 6399;
	}

	/// <summary>
	/// U+1200 through U+137F.
	/// </summary>
	public static bool IsEthiopicRange(int character)
	{
		return character >= 4608 && character <= 4991;
	}

	/// <summary>
	/// U+16A0 through U+16FF.
	/// </summary>
	public static bool IsPhilippineScriptRange(int character)
	{
		return character >= 5792 && character <= 5887;
	}

	/// <summary>
	/// Covers U+E000-F8FF, plus U+F0000-FFFFD and U+100000-10FFFD. This leaves out the last two
	/// code points of each supplementary plane.
	/// </summary>
	public static bool IsPrivateUseRange(int i)
	{
		return (i >= 57344 && i <= 63743) || (i >= 983040 && i <= 1048573) || (i >= 1048576 && i <= 1114109);
	}

	/// <summary>
	/// Returns the Unicode block to which a given character belongs.
	/// </summary>
	public static UnicodeBlock GetUnicodeBlock(int character)
	{
		// Perform binary search until a character can be associated with an existing block
		int beg = 0;
		// end starts one past the last index, so mid can equal blocksStart.Length and index past
		// the end of the array.
		int end = blocksStart.Length;

		while (beg <= end)
		{
			int mid = (beg + end) / 2;
			int lower = blocksStart[mid];
			// The last block has no successor, so int.MaxValue serves as its open upper bound.
			int upper = (mid + 1 < blocksStart.Length) ? blocksStart[mid + 1] : int.MaxValue;

			if (character < lower)
				end = mid - 1;
			else if (character >= upper)
				beg = mid + 1;
			else
				return (UnicodeBlock)mid;
		}

		// Returned for values below the first entry; callers must handle this out-of-enum value.
		return (UnicodeBlock)(-1);
	}

	/// <summary>
	/// Cuts the string at the first NUL char. Strings with no NUL are returned as is.
	/// </summary>
	public static string TrimAtNull(string s)
	{
		int i = s.IndexOf('\0');
		if (i >= 0)
			return s.Substring(0, i);
		else
			return s;
	}

	#region Tables

	/// <summary>
	/// Start of each block in ascending order. The array index is the UnicodeBlock value, so
	/// entries must stay sorted and keep their positions.
	/// </summary>
	private static readonly int[] blocksStart =
	{
			0x0000, //  0 - Basic Latin
			0x0080, //  1 - Latin-1 Supplement
			0x0100, //  2 - Latin Extended-A
			0x0180, //  3 - Latin Extended-B
			0x0250, //  4 - IPA Extensions
			0x02B0, //  5 - Spacing Modifier Letters
			0x0300, //  6 - Combining Diacritical Marks
			0x0370, //  7 - Greek
			0x0400, //  8 - Cyrillic
			0x0500, //  9 - Cyrillic Supplement
			0x0530, // 10 - Armenian
			0x0590, // 11 - Hebrew
			0x0600, // 12 - Arabic
			0x0700, // 13 - Syriac
			0x0750, // 14 - Arabic Supplement
			0x0780, // 15 - Thaana
			0x07C0, // 16 - NKo
			0x0800, // 17 - Samaritan
			0x0840, // 18 - Mandaic
			0x08A0, // 19 - Arabic Extended-A
			0x0900, // 20 - Devanagari
			0x0980, // 21 - Bengali
			0x0A00, // 22 - Gurmukhi
			0x0A80, // 23 - Gujarati
			0x0B00, // 24 - Oriya
			0x0B80, // 25 - Tamil
			0x0C00, // 26 - Telugu
			0x0C80, // 27 - Kannada
			0x0D00, // 28 - Malayalam
			0x0D80, // 29 - Sinhala
			0x0E00, // 30 - Thai
			0x0E80, // 31 - Lao
			0x0F00, // 32 - Tibetan
			0x1000, // 33 - Myanmar
			0x10A0, // 34 - Georgian
			0x1100, // 35 - Hangul Jamo
			0x1200, // 36 - Ethiopic
			0x1380, // 37 - Ethiopic Supplement
			0x13A0, // 38 - Cherokee
			0x1400, // 39 - Unified Canadian Aboriginal Syllabics
			0x1680, // 40 - Ogham
			0x16A0, // 41 - Runic
			0x1700, // 42 - Tagalog
			0x1720, // 43 - Hanunoo
			0x1740, // 44 - Buhid
			0x1760, // 45 - Tagbanwa
			0x1780, // 46 - Khmer
			0x1800, // 47 - Mongolian
			0x18B0, // 48 - Unified Canadian Aboriginal Syllabics Extended
			0x1900, // 49 - Limbu
			0x1950, // 50 - Tai Le
			0x1980, // 51 - New Tai Lue
			0x19E0, // 52 - Khmer Symbols
			0x1A00, // 53 - Buginese
			0x1A20, // 54 - Tai Tham
			0x1AB0, // 55 - Combining Diacritical Marks Extended
			0x1B00, // 56 - Balinese
			0x1B80, // 57 - Sundanese
			0x1BC0, // 58 - Batak
			0x1C00, // 59 - Lepcha
			0x1C50, // 60 - Ol Chiki
			0x1CC0, // 61 - Sundanese Supplement
			0x1CD0, // 62 - Vedic Extensions
			0x1D00, // 63 - Phonetic Extensions
			0x1D80, // 64 - Phonetic Extensions Supplement
			0x1DC0, // 65 - Combining Diacritical Marks Supplement
			0x1E00, // 66 - Latin Extended Additional
			0x1F00, // 67 - Greek Extended
			0x2000, // 68 - General Punctuation
			0x2070, // 69 - Superscripts and Subscripts
			0x20A0, // 70 - Currency Symbols
			0x20D0, // 71 - Combining Diacritical Marks for Symbols
			0x2100, // 72 - Letterlike Symbols
			0x2150, // 73 - Number Forms
			0x2190, // 74 - Arrows
			0x2200, // 75 - Mathematical Operators
			0x2300, // 76 - Miscellaneous Technical
			0x2400, // 77 - Control Pictures
			0x2440, // 78 - Optical Character Recognition
			0x2460, // 79 - Enclosed Alphanumerics
			0x2500, // 80 - Box Drawing
			0x2580, // 81 - Block Elements
			0x25A0, // 82 - Geometric Shapes
			0x2600, // 83 - Miscellaneous Symbols
			0x2700, // 84 - Dingbats
			0x27C0, // 85 - Miscellaneous Mathematical Symbols-A
			0x27F0, // 86 - Supplemental Arrows-A
			0x2800, // 87 - Braille Patterns
			0x2900, // 88 - Supplemental Arrows-B
			0x2980, // 89 - Miscellaneous Mathematical Symbols-B
			0x2A00, // 90 - Supplemental Mathematical Operators
			0x2B00, // 91 - Miscellaneous Symbols and Arrows
			0x2C00, // 92 - Glagolitic
			0x2C60, // 93 - Latin Extended-C
			0x2C80, // 94 - Coptic
			0x2D00, // 95 - Georgian Supplement
			0x2D30, // 96 - Tifinagh
			0x2D80, // 97 - Ethiopic Extended
			0x2DE0, // 98 - Cyrillic Extended-A
			0x2E00, // 99 - Supplemental Punctuation
			0x2E80, // 100 - CJK Radicals Supplement
			0x2F00, // 101 - Kangxi Radicals
			0x2FF0, // 102 - Ideographic Description Characters
			0x3000, // 103 - CJK Symbols and Punctuation
			0x3040, // 104 - Hiragana
			0x30A0, // 105 - Katakana
			0x3100, // 106 - Bopomofo
			0x3130, // 107 - Hangul Compatibility Jamo
			0x3190, // 108 - Kanbun
			0x31A0, // 109 - Bopomofo Extended
			0x31C0, // 110 - CJK Strokes
			0x31F0, // 111 - Katakana Phonetic Extensions
			0x3200, // 112 - Enclosed CJK Letters and Months
			0x3300, // 113 - CJK Compatibility
			0x3400, // 114 - CJK Unified Ideographs Extension A
			0x4DC0, // 115 - Yijing Hexagram Symbols
			0x4E00, // 116 - CJK Unified Ideographs
			0xA000, // 117 - Yi Syllables
			0xA490, // 118 - Yi Radicals
			0xA4D0, // 119 - Lisu
			0xA500, // 120 - Vai
			0xA640, // 121 - Cyrillic Extended-B
			0xA6A0, // 122 - Bamum
			0xA700, // 123 - Modifier Tone Letters
			0xA720, // 124 - Latin Extended-D
			0xA800, // 125 - Syloti Nagri
			0xA830, // 126 - Common Indic Number Forms
			0xA840, // 127 - Phags-pa
			0xA880, // 128 - Saurashtra
			0xA8E0, // 129 - Devanagari Extended
			0xA900, // 130 - Kayah Li
			0xA930, // 131 - Rejang
			0xA960, // 132 - Hangul Jamo Extended-A
			0xA980, // 133 - Javanese
			0xA9E0, // 134 - Myanmar Extended-B
			0xAA00, // 135 - Cham
			0xAA60, // 136 - Myanmar Extended-A
			0xAA80, // 137 - Tai Viet
			0xAAE0, // 138 - Meetei Mayek Extensions
			0xAB00, // 139 - Ethiopic Extended-A
			0xAB30, // 140 - Latin Extended-E
			0xAB70, // 141 - Cherokee Supplement
			0xABC0, // 142 - Meetei Mayek
			0xAC00, // 143 - Hangul Syllables
			0xD7B0, // 144 - Hangul Jamo Extended-B
			0xD800, // 145 - High Surrogates
			0xDB80, // 146 - High Private Use Surrogates
			0xDC00, // 147 - Low Surrogates
			0xE000, // 148 - Private Use Area
			0xF900, // 149 - CJK Compatibility Ideographs
			0xFB00, // 150 - Alphabetic Presentation Forms
			0xFB50, // 151 - Arabic Presentation Forms-A
			0xFE00, // 152 - Variation Selectors
			0xFE10, // 153 - Vertical Forms
			0xFE20, // 154 - Combining Half Marks
			0xFE30, // 155 - CJK Compatibility Forms
			0xFE50, // 156 - Small Form Variants
			0xFE70, // 157 - Arabic Presentation Forms-B
			0xFF00, // 158 - Halfwidth and Fullwidth Forms
			0xFFF0, // 159 - Specials
			0x10000, // 160 - Linear B Syllabary
			0x10080, // 161 - Linear B Ideograms
			0x10100, // 162 - Aegean Numbers
			0x10140, // 163 - Ancient Greek Numbers
			0x10190, // 164 - Ancient Symbols
			0x101D0, // 165 - Phaistos Disc
			0x10280, // 166 - Lycian
			0x102A0, // 167 - Carian
			0x102E0, // 168 - Coptic Epact Numbers
			0x10300, // 169 - Old Italic
			0x10330, // 170 - Gothic
			0x10350, // 171 - Old Permic
			0x10380, // 172 - Ugaritic
			0x103A0, // 173 - Old Persian
			0x10400, // 174 - Deseret
			0x10450, // 175 - Shavian
			0x10480, // 176 - Osmanya
			0x10500, // 177 - Elbasan
			0x10530, // 178 - Caucasian Albanian
			0x10600, // 179 - Linear A
			0x10800, // 180 - Cypriot Syllabary
			0x10840, // 181 - Imperial Aramaic
			0x10860, // 182 - Palmyrene
			0x10880, // 183 - Nabataean
			0x108E0, // 184 - Hatran
			0x10900, // 185 - Phoenician
			0x10920, // 186 - Lydian
			0x10980, // 187 - Meroitic Hieroglyphs
			0x109A0, // 188 - Meroitic Cursive
			0x10A00, // 189 - Kharoshthi
			0x10A60, // 190 - Old South Arabian
			0x10A80, // 191 - Old North Arabian
			0x10AC0, // 192 - Manichaean
			0x10B00, // 193 - Avestan
			0x10B40, // 194 - Inscriptional Parthian
			0x10B60, // 195 - Inscriptional Pahlavi
			0x10B80, // 196 - Psalter Pahlavi
			0x10C00, // 197 - Old Turkic
			0x10C80, // 198 - Old Hungarian
			0x10E60, // 199 - Rumi Numeral Symbols
			0x11000, // 200 - Brahmi
			0x11080, // 201 - Kaithi
			0x110D0, // 202 - Sora Sompeng
			0x11100, // 203 - Chakma
			0x11150, // 204 - Mahajani
			0x11180, // 205 - Sharada
			0x111E0, // 206 - Sinhala Archaic Numbers
			0x11200, // 207 - Khojki
			0x11280, // 208 - Multani
			0x112B0, // 209 - Khudawadi
			0x11300, // 210 - Grantha
			0x11480, // 211 - Tirhuta
			0x11580, // 212 - Siddham
			0x11600, // 213 - Modi
			0x11680, // 214 - Takri
			0x11700, // 215 - Ahom
			0x118A0, // 216 - Warang Citi
			0x11AC0, // 217 - Pau Cin Hau
			0x12000, // 218 - Cuneiform
			0x12400, // 219 - Cuneiform Numbers and Punctuation
			0x12480, // 220 - Early Dynastic Cuneiform
			0x13000, // 221 - Egyptian Hieroglyphs
			0x14400, // 222 - Anatolian Hieroglyphs
			0x16800, // 223 - Bamum Supplement
			0x16A40, // 224 - Mro
			0x16AD0, // 225 - Bassa Vah
			0x16B00, // 226 - Pahawh Hmong
			0x16F00, // 227 - Miao
			0x1B000, // 228 - Kana Supplement
			0x1BC00, // 229 - Duployan
			0x1BCA0, // 230 - Shorthand Format Controls
			0x1D000, // 231 - Byzantine Musical Symbols
			0x1D100, // 232 - Musical Symbols
			0x1D200, // 233 - Ancient Greek Musical Notation
			0x1D300, // 234 - Tai Xuan Jing Symbols
			0x1D360, // 235 - Counting Rod Numerals
			0x1D400, // 236 - Mathematical Alphanumeric Symbols
			0x1D800, // 237 - Sutton SignWriting
			0x1E800, // 238 - Mende Kikakui
			0x1E900, // 239 - Adlam
			0x1EE00, // 240 - Arabic Mathematical Alphabetic Symbols
			0x1F000, // 241 - Mahjong Tiles
			0x1F030, // 242 - Domino Tiles
			0x1F0A0, // 243 - Playing Cards
			0x1F100, // 244 - Enclosed Alphanumeric Supplement
			0x1F200, // 245 - Enclosed Ideographic Supplement
			0x1F300, // 246 - Miscellaneous Symbols and Pictographs
			0x1F600, // 247 - Emoticons
			0x1F650, // 248 - Ornamental Dingbats
			0x1F680, // 249 - Transport and Map Symbols
			0x1F700, // 250 - Alchemical Symbols
			0x1F780, // 251 - Geometric Shapes Extended
			0x1F800, // 252 - Supplemental Arrows-C
			0x1F900, // 253 - Supplemental Symbols and Pictographs
			0x20000, // 254 - CJK Unified Ideographs Extension B
			0x2A700, // 255 - CJK Unified Ideographs Extension C
			0x2B740, // 256 - CJK Unified Ideographs Extension D
			0x2B820, // 257 - CJK Unified Ideographs Extension E
			0x2F800, // 258 - CJK Compatibility Ideographs Supplement
			0xE0000, // 259 - Tags
			0xE0100, // 260 - Variation Selectors Supplement
			0xF0000, // 261 - Supplementary Private Use Area-A
			0x100000 // 262 - Supplementary Private Use Area-B
		};

	#endregion
}
