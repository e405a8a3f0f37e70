/// <summary>
/// Maps Arabic-script code points to joining types and to contextual presentation-form glyphs.
/// GetJoiningType classifies a character through an ordered chain of code-point range tests. Any
/// character no range matches goes to a category lookup, which treats marks and format characters
/// as transparent. ToPresentationForm packs a character and a JoiningForm value into one integer
/// key and looks it up in a table. The static constructor fills that table once, before either
/// method first runs.
/// </summary>
internal static class ArabicJoining
{
	/// <summary>
	/// Each key holds the character in the low 16 bits and the JoiningForm value shifted above
	/// them. The table holds only the pairs listed in the static constructor.
	/// </summary>
	private static readonly CharDictionary2 presentationForms;

	static ArabicJoining()
	{
		// Every key here is ch | (form << 16), so one character recurs with different high parts.
		// Example: 198257 = 3 × 65536 + 1649 is U+0671 with form value 3. 132721 = 2 × 65536 +
		// 1649 is the same character with form value 2.
		presentationForms = new CharDictionary2();
		presentationForms[198257] = 'ﭐ';
		presentationForms[132721] = 'ﭑ';
		presentationForms[198267] = 'ﭒ';
		presentationForms[132731] = 'ﭓ';
		// A high part of zero leaves the key equal to the code point itself. 1659 is U+067B with
		// form value 0, and 67195 = 65536 + 1659 is the same character with form value 1.
		presentationForms[1659] = 'ﭔ';
		presentationForms[67195] = 'ﭕ';
		presentationForms[198270] = 'ﭖ';
		presentationForms[132734] = 'ﭗ';
		presentationForms[1662] = 'ﭘ';
		presentationForms[67198] = 'ﭙ';
		presentationForms[198272] = 'ﭚ';
		presentationForms[132736] = 'ﭛ';
		presentationForms[1664] = 'ﭜ';
		presentationForms[67200] = 'ﭝ';
		presentationForms[198266] = 'ﭞ';
		presentationForms[132730] = 'ﭟ';
		presentationForms[1658] = 'ﭠ';
		presentationForms[67194] = 'ﭡ';
		presentationForms[198271] = 'ﭢ';
		presentationForms[132735] = 'ﭣ';
		presentationForms[1663] = 'ﭤ';
		presentationForms[67199] = 'ﭥ';
		presentationForms[198265] = 'ﭦ';
		presentationForms[132729] = 'ﭧ';
		presentationForms[1657] = 'ﭨ';
		presentationForms[67193] = 'ﭩ';
		presentationForms[198308] = 'ﭪ';
		presentationForms[132772] = 'ﭫ';
		presentationForms[1700] = 'ﭬ';
		presentationForms[67236] = 'ﭭ';
		presentationForms[198310] = 'ﭮ';
		presentationForms[132774] = 'ﭯ';
		presentationForms[1702] = 'ﭰ';
		presentationForms[67238] = 'ﭱ';
		presentationForms[198276] = 'ﭲ';
		presentationForms[132740] = 'ﭳ';
		presentationForms[1668] = 'ﭴ';
		presentationForms[67204] = 'ﭵ';
		presentationForms[198275] = 'ﭶ';
		presentationForms[132739] = 'ﭷ';
		presentationForms[1667] = 'ﭸ';
		presentationForms[67203] = 'ﭹ';
		presentationForms[198278] = 'ﭺ';
		presentationForms[132742] = 'ﭻ';
		presentationForms[1670] = 'ﭼ';
		presentationForms[67206] = 'ﭽ';
		presentationForms[198279] = 'ﭾ';
		presentationForms[132743] = 'ﭿ';
		presentationForms[1671] = 'ﮀ';
		presentationForms[67207] = 'ﮁ';
		// From here, several characters get only the keys with high parts 3 and 2. Example: 198285
		// and 132749 both carry U+068D (1677). Lookups for these characters with form value 0 or 1
		// find no entry in this table.
		presentationForms[198285] = 'ﮂ';
		presentationForms[132749] = 'ﮃ';
		presentationForms[198284] = 'ﮄ';
		presentationForms[132748] = 'ﮅ';
		presentationForms[198286] = 'ﮆ';
		presentationForms[132750] = 'ﮇ';
		presentationForms[198280] = 'ﮈ';
		presentationForms[132744] = 'ﮉ';
		presentationForms[198296] = 'ﮊ';
		presentationForms[132760] = 'ﮋ';
		presentationForms[198289] = 'ﮌ';
		presentationForms[132753] = 'ﮍ';
		presentationForms[198313] = 'ﮎ';
		presentationForms[132777] = 'ﮏ';
		presentationForms[1705] = 'ﮐ';
		presentationForms[67241] = 'ﮑ';
		presentationForms[198319] = 'ﮒ';
		presentationForms[132783] = 'ﮓ';
		presentationForms[1711] = 'ﮔ';
		presentationForms[67247] = 'ﮕ';
		presentationForms[198323] = 'ﮖ';
		presentationForms[132787] = 'ﮗ';
		presentationForms[1715] = 'ﮘ';
		presentationForms[67251] = 'ﮙ';
		presentationForms[198321] = 'ﮚ';
		presentationForms[132785] = 'ﮛ';
		presentationForms[1713] = 'ﮜ';
		presentationForms[67249] = 'ﮝ';
		presentationForms[198330] = 'ﮞ';
		presentationForms[132794] = 'ﮟ';
		presentationForms[198331] = 'ﮠ';
		presentationForms[132795] = 'ﮡ';
		presentationForms[1723] = 'ﮢ';
		presentationForms[67259] = 'ﮣ';
		presentationForms[198336] = 'ﮤ';
		presentationForms[132800] = 'ﮥ';
		presentationForms[198337] = 'ﮦ';
		presentationForms[132801] = 'ﮧ';
		presentationForms[1729] = 'ﮨ';
		presentationForms[67265] = 'ﮩ';
		presentationForms[198334] = 'ﮪ';
		presentationForms[132798] = 'ﮫ';
		presentationForms[1726] = 'ﮬ';
		presentationForms[67262] = 'ﮭ';
		presentationForms[198354] = 'ﮮ';
		presentationForms[132818] = 'ﮯ';
		presentationForms[198355] = 'ﮰ';
		presentationForms[132819] = 'ﮱ';
		presentationForms[198317] = 'ﯓ';
		presentationForms[132781] = 'ﯔ';
		presentationForms[1709] = 'ﯕ';
		presentationForms[67245] = 'ﯖ';
		presentationForms[198343] = 'ﯗ';
		presentationForms[132807] = 'ﯘ';
		presentationForms[198342] = 'ﯙ';
		presentationForms[132806] = 'ﯚ';
		presentationForms[198344] = 'ﯛ';
		presentationForms[132808] = 'ﯜ';
		// U+0677 appears only with form value 3 (198263 = 196608 + 1655). No other form of it is
		// in the table.
		presentationForms[198263] = 'ﯝ';
		presentationForms[198347] = 'ﯞ';
		presentationForms[132811] = 'ﯟ';
		presentationForms[198341] = 'ﯠ';
		presentationForms[132805] = 'ﯡ';
		presentationForms[198345] = 'ﯢ';
		presentationForms[132809] = 'ﯣ';
		presentationForms[198352] = 'ﯤ';
		presentationForms[132816] = 'ﯥ';
		presentationForms[1744] = 'ﯦ';
		presentationForms[67280] = 'ﯧ';
		// U+0649 (1609) gets its form-0 and form-1 entries here, with targets in the U+FBxx range.
		// Its form-3 and form-2 entries are added further down (198217 and 132681), with targets
		// in the U+FExx range.
		presentationForms[1609] = 'ﯨ';
		presentationForms[67145] = 'ﯩ';
		presentationForms[198348] = '\ufbfc';
		presentationForms[132812] = '\ufbfd';
		presentationForms[1740] = 'ﯾ';
		presentationForms[67276] = 'ﯿ';
		// U+0621 gets a single entry, with form value 3 only (198177 = 196608 + 1569). This
		// matches GetJoiningType classing it as non-joining.
		presentationForms[198177] = 'ﺀ';
		presentationForms[198178] = 'ﺁ';
		presentationForms[132642] = 'ﺂ';
		presentationForms[198179] = 'ﺃ';
		presentationForms[132643] = 'ﺄ';
		presentationForms[198180] = 'ﺅ';
		presentationForms[132644] = 'ﺆ';
		presentationForms[198181] = 'ﺇ';
		presentationForms[132645] = 'ﺈ';
		presentationForms[198182] = 'ﺉ';
		presentationForms[132646] = 'ﺊ';
		// The form-3 and form-2 entries for U+0626 come just above. These form-0 and form-1 keys
		// complete its four entries.
		presentationForms[1574] = 'ﺋ';
		presentationForms[67110] = 'ﺌ';
		presentationForms[198183] = 'ﺍ';
		presentationForms[132647] = 'ﺎ';
		presentationForms[198184] = 'ﺏ';
		presentationForms[132648] = 'ﺐ';
		presentationForms[1576] = 'ﺑ';
		presentationForms[67112] = 'ﺒ';
		presentationForms[198185] = 'ﺓ';
		presentationForms[132649] = 'ﺔ';
		presentationForms[198186] = 'ﺕ';
		presentationForms[132650] = 'ﺖ';
		presentationForms[1578] = 'ﺗ';
		presentationForms[67114] = 'ﺘ';
		presentationForms[198187] = 'ﺙ';
		presentationForms[132651] = 'ﺚ';
		presentationForms[1579] = 'ﺛ';
		presentationForms[67115] = 'ﺜ';
		presentationForms[198188] = 'ﺝ';
		presentationForms[132652] = 'ﺞ';
		presentationForms[1580] = 'ﺟ';
		presentationForms[67116] = 'ﺠ';
		presentationForms[198189] = 'ﺡ';
		presentationForms[132653] = 'ﺢ';
		presentationForms[1581] = 'ﺣ';
		presentationForms[67117] = 'ﺤ';
		presentationForms[198190] = 'ﺥ';
		presentationForms[132654] = 'ﺦ';
		presentationForms[1582] = 'ﺧ';
		presentationForms[67118] = 'ﺨ';
		presentationForms[198191] = 'ﺩ';
		presentationForms[132655] = 'ﺪ';
		presentationForms[198192] = 'ﺫ';
		presentationForms[132656] = 'ﺬ';
		presentationForms[198193] = 'ﺭ';
		presentationForms[132657] = 'ﺮ';
		presentationForms[198194] = 'ﺯ';
		presentationForms[132658] = 'ﺰ';
		presentationForms[198195] = 'ﺱ';
		presentationForms[132659] = 'ﺲ';
		presentationForms[1587] = 'ﺳ';
		presentationForms[67123] = 'ﺴ';
		presentationForms[198196] = 'ﺵ';
		presentationForms[132660] = 'ﺶ';
		presentationForms[1588] = 'ﺷ';
		presentationForms[67124] = 'ﺸ';
		presentationForms[198197] = 'ﺹ';
		presentationForms[132661] = 'ﺺ';
		presentationForms[1589] = 'ﺻ';
		presentationForms[67125] = 'ﺼ';
		presentationForms[198198] = 'ﺽ';
		presentationForms[132662] = 'ﺾ';
		presentationForms[1590] = 'ﺿ';
		presentationForms[67126] = 'ﻀ';
		presentationForms[198199] = 'ﻁ';
		presentationForms[132663] = 'ﻂ';
		presentationForms[1591] = 'ﻃ';
		presentationForms[67127] = 'ﻄ';
		presentationForms[198200] = 'ﻅ';
		presentationForms[132664] = 'ﻆ';
		presentationForms[1592] = 'ﻇ';
		presentationForms[67128] = 'ﻈ';
		presentationForms[198201] = 'ﻉ';
		presentationForms[132665] = 'ﻊ';
		presentationForms[1593] = 'ﻋ';
		presentationForms[67129] = 'ﻌ';
		presentationForms[198202] = 'ﻍ';
		presentationForms[132666] = 'ﻎ';
		presentationForms[1594] = 'ﻏ';
		presentationForms[67130] = 'ﻐ';
		presentationForms[198209] = 'ﻑ';
		presentationForms[132673] = 'ﻒ';
		presentationForms[1601] = 'ﻓ';
		presentationForms[67137] = 'ﻔ';
		presentationForms[198210] = 'ﻕ';
		presentationForms[132674] = 'ﻖ';
		presentationForms[1602] = 'ﻗ';
		presentationForms[67138] = 'ﻘ';
		presentationForms[198211] = 'ﻙ';
		presentationForms[132675] = 'ﻚ';
		presentationForms[1603] = 'ﻛ';
		presentationForms[67139] = 'ﻜ';
		presentationForms[198212] = 'ﻝ';
		presentationForms[132676] = 'ﻞ';
		presentationForms[1604] = 'ﻟ';
		presentationForms[67140] = 'ﻠ';
		presentationForms[198213] = 'ﻡ';
		presentationForms[132677] = 'ﻢ';
		presentationForms[1605] = 'ﻣ';
		presentationForms[67141] = 'ﻤ';
		presentationForms[198214] = 'ﻥ';
		presentationForms[132678] = 'ﻦ';
		presentationForms[1606] = 'ﻧ';
		presentationForms[67142] = 'ﻨ';
		presentationForms[198215] = 'ﻩ';
		presentationForms[132679] = 'ﻪ';
		presentationForms[1607] = 'ﻫ';
		presentationForms[67143] = 'ﻬ';
		presentationForms[198216] = 'ﻭ';
		presentationForms[132680] = 'ﻮ';
		presentationForms[198217] = 'ﻯ';
		presentationForms[132681] = 'ﻰ';
		presentationForms[198218] = 'ﻱ';
		presentationForms[132682] = 'ﻲ';
		presentationForms[1610] = 'ﻳ';
		presentationForms[67146] = 'ﻴ';
	}

	/// <summary>
	/// Ranges are tested in ascending code-point order, and the method returns on the first match.
	/// The explicit tests cover scattered code points from U+0600 up to U+07FA, plus U+200D. Any
	/// character none of them matches falls through to the category lookup at the end.
	/// </summary>
	public static JoiningType GetJoiningType(char ch)
	{
		// 1536–1539 is U+0600–U+0603. Listing them explicitly makes them non-joining regardless of
		// what the category fallback would report.
		if (ch >= 1536 && ch <= 1539)
		{
			return JoiningType.NonJoining;
		}
		if (ch == '\u0608')
		{
			return JoiningType.NonJoining;
		}
		if (ch == '\u060b')
		{
			return JoiningType.NonJoining;
		}
		if (ch == '\u0621')
		{
			return JoiningType.NonJoining;
		}
		// U+0622–U+0625 join only on the right side. U+0621, tested just above, stays non-joining.
		if (ch >= 1570 && ch <= 1573)
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u0626')
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u0627')
		{
			return JoiningType.RightJoining;
		}
		// This compares against the integer 1576 (U+0628) rather than a char literal. The result
		// is the same because char widens to int.
		if (ch == 1576)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u0629')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1578 && ch <= 1582)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1583 && ch <= 1586)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1587 && ch <= 1599)
		{
			return JoiningType.DualJoining;
		}
		// U+0640 sits between two dual-joining ranges but is join-causing. It must therefore be
		// tested on its own, ahead of 1601–1607 (U+0641–U+0647).
		if (ch == '\u0640')
		{
			return JoiningType.JoinCausing;
		}
		if (ch >= 1601 && ch <= 1607)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u0648')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1609 && ch <= 1610)
		{
			return JoiningType.DualJoining;
		}
		// U+064B–U+066D, between 1610 and 1646, match no test here and are left to the category
		// fallback.
		if (ch >= 1646 && ch <= 1647)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1649 && ch <= 1651)
		{
			return JoiningType.RightJoining;
		}
		// U+0674 is non-joining, although it falls between two right-joining ranges: 1649–1651 and
		// 1653–1655.
		if (ch == '\u0674')
		{
			return JoiningType.NonJoining;
		}
		if (ch >= 1653 && ch <= 1655)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1656 && ch <= 1671)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1672 && ch <= 1689)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1690 && ch <= 1727)
		{
			return JoiningType.DualJoining;
		}
		// From U+06C0 to U+06D3, the type alternates between dual and right joining almost code
		// point by code point. Each change therefore needs its own test.
		if (ch == '\u06c0')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1729 && ch <= 1730)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1731 && ch <= 1739)
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u06cc')
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u06cd')
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u06ce')
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u06cf')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1744 && ch <= 1745)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1746 && ch <= 1747)
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u06d5')
		{
			return JoiningType.RightJoining;
		}
		// U+06DD returns non-joining here. Its unlisted neighbours instead reach the category
		// fallback.
		if (ch == '\u06dd')
		{
			return JoiningType.NonJoining;
		}
		if (ch >= 1774 && ch <= 1775)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1786 && ch <= 1788)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u06ff')
		{
			return JoiningType.DualJoining;
		}
		// The U+0710 block checks start here. U+0711 is not listed, so it goes to the category
		// fallback.
		if (ch == '\u0710')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1810 && ch <= 1812)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1813 && ch <= 1817)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1818 && ch <= 1821)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u071e')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1823 && ch <= 1831)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u0728')
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u0729')
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u072a')
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u072b')
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u072c')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1837 && ch <= 1838)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u072f')
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u074d')
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1870 && ch <= 1880)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1881 && ch <= 1883)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1884 && ch <= 1898)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1899 && ch <= 1900)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1901 && ch <= 1904)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u0771')
		{
			return JoiningType.RightJoining;
		}
		if (ch == '\u0772')
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1907 && ch <= 1908)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1909 && ch <= 1911)
		{
			return JoiningType.DualJoining;
		}
		if (ch >= 1912 && ch <= 1913)
		{
			return JoiningType.RightJoining;
		}
		if (ch >= 1914 && ch <= 1919)
		{
			return JoiningType.DualJoining;
		}
		// 1994–2026 is U+07CA–U+07EA. After this range, only U+07FA and U+200D still get an
		// explicit type.
		if (ch >= 1994 && ch <= 2026)
		{
			return JoiningType.DualJoining;
		}
		if (ch == '\u07fa')
		{
			return JoiningType.JoinCausing;
		}
		// U+200D is tested before the fallback. If the category lookup reports it as a format
		// character, the fallback would make it transparent; this test keeps it join-causing.
		if (ch == '\u200d')
		{
			return JoiningType.JoinCausing;
		}
		// Every code point no range matches ends here. Nonspacing marks, enclosing marks and
		// format characters are transparent. Anything else is non-joining.
		switch (CharacterProperties.GetBidiClass(ch))
		{
		case UnicodeCharCategory.NonSpacingMark:
		case UnicodeCharCategory.EnclosingMark:
		case UnicodeCharCategory.Format:
			return JoiningType.Transparent;
		default:
			return JoiningType.NonJoining;
		}
	}

	/// <summary>
	/// Returns a glyph chosen through the packed key. ch fills the low 16 bits without overlap,
	/// because a char never exceeds 0xFFFF.
	/// </summary>
	public static char ToPresentationForm(char ch, JoiningForm form)
	{
		// Example: ch U+0628 (1576) with form value 1 gives 1 << 16 = 65536, and 65536 | 1576 =
		// 67112. That is the key mapped to U+FE92 in the constructor.
		int key = ch | ((int)form << 16);
		char shaped = presentationForms[key];
		if (!CharDictionary2.IsPresent(shaped))
		{
			return shaped;
		}
		return ch;
	}
}
