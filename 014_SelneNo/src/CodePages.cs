/// <summary>
/// Maps between code page names and CodePage2 values in both directions. ParseCodePage lowercases
/// the name and compares it, in a fixed order, against names fetched from StringTable; it returns
/// the first match and falls back to Default. GetCodePageName switches on the value and returns the
/// StringTable entry under the same key that ParseCodePage checks for that value. A name therefore
/// round-trips back to its value as long as the table text is lowercase. Both methods fall back to
/// Default, or its name, for anything they do not list, and neither throws for an unknown input.
/// </summary>
[LabelAttribute]
internal static class CodePages
{
	/// <summary>
	/// Converts the name of the string to an encoding enumeration.
	/// </summary>
	public static CodePage2 ParseCodePage(string codePageName)
	{
		// ToLowerInvariant makes the match case-insensitive without depending on the current
		// culture; a null name throws a NullReferenceException here.
		string name = codePageName.ToLowerInvariant();
		// Three different names are accepted for Default, but GetCodePageName returns only the
		// first of them, so the other two do not come back as the same text.
		if (name == StringTable.GetString(1522671628) || name == StringTable.GetString(1522671868) || name == StringTable.GetString(1522928713))
			return CodePage2.Default;
		// Comparisons run top to bottom and the first equal string wins; if two entries held the
		// same text, only the earlier branch could ever be reached.
		if (name == StringTable.GetString(1522671840))
			return CodePage2.UsAscii;
		if (name == StringTable.GetString(1522671828))
			return CodePage2.WesternEuropeanIso;
		if (name == StringTable.GetString(1522671812))
			return CodePage2.CentralEuropeanIso;
		if (name == StringTable.GetString(1522671796))
			return CodePage2.Latin3Iso;
		if (name == StringTable.GetString(1522671780))
			return CodePage2.BalticIso;
		if (name == StringTable.GetString(1522671764))
			return CodePage2.CyrillicIso;
		if (name == StringTable.GetString(1522671748))
			return CodePage2.ArabicIso;
		if (name == StringTable.GetString(1522672500))
			return CodePage2.GreekIso;
		if (name == StringTable.GetString(1522672484))
			return CodePage2.HebrewIso;
		if (name == StringTable.GetString(1522672468))
			return CodePage2.Latin5Iso;
		if (name == StringTable.GetString(1522672452))
			return CodePage2.OemUs;
		if (name == StringTable.GetString(1522672459))
			return CodePage2.WesternEuropeanDos;
		if (name == StringTable.GetString(1522672446))
			return CodePage2.CentralEuropeanDos;
		if (name == StringTable.GetString(1522672429))
			return CodePage2.CyrillicDos;
		if (name == StringTable.GetString(1522672400))
			return CodePage2.TurkishDos;
		if (name == StringTable.GetString(1522672391))
			return CodePage2.PortugeseDos;
		if (name == StringTable.GetString(1522672394))
			return CodePage2.IcelandicDos;
		if (name == StringTable.GetString(1522672633))
			return CodePage2.FrenchCanadaDos;
		if (name == StringTable.GetString(1522672620))
			return CodePage2.ArabicDos;
		if (name == StringTable.GetString(1522672595))
			return CodePage2.NordicDos;
		if (name == StringTable.GetString(1522672582))
			return CodePage2.GreekModernDos;
		if (name == StringTable.GetString(1522672565))
			return CodePage2.JapaneseDos;
		// Every branch here has a case in GetCodePageName that returns the same key, so a new
		// CodePage2 value needs an entry in both methods to stay symmetric.
		if (name == StringTable.GetString(1522672568))
			return CodePage2.MacintoshRoman;
		if (name == StringTable.GetString(1522883748))
			return CodePage2.TradChineseBig5;
		if (name == StringTable.GetString(1522672552))
			return CodePage2.KoreanKsc5601;
		if (name == StringTable.GetString(1522672542))
			return CodePage2.KoreanJohab;
		if (name == StringTable.GetString(1522672514))
			return CodePage2.CyrillicDos866;
		if (name == StringTable.GetString(1522672241))
			return CodePage2.CentralEurope;
		if (name == StringTable.GetString(1522672225))
			return CodePage2.Cyrillic;
		if (name == StringTable.GetString(1522672209))
			return CodePage2.English;
		if (name == StringTable.GetString(1522679533))
			return CodePage2.SimpChineseOtherGb2312;
		if (name == StringTable.GetString(1522672193))
			return CodePage2.Greek;
		if (name == StringTable.GetString(1522672177))
			return CodePage2.Turkish;
		if (name == StringTable.GetString(1522672161))
			return CodePage2.Hebrew;
		if (name == StringTable.GetString(1522672145))
			return CodePage2.Arabic;
		if (name == StringTable.GetString(1522672129))
			return CodePage2.Baltic;
		if (name == StringTable.GetString(1522672369))
			return CodePage2.Thai;
		if (name == StringTable.GetString(1522672358))
			return CodePage2.Japanese;
		if (name == StringTable.GetString(1522672343))
			return CodePage2.SimpChinese;
		if (name == StringTable.GetString(1522672324))
			return CodePage2.Korean;
		if (name == StringTable.GetString(1522672309))
			return CodePage2.TradChinese;
		if (name == StringTable.GetString(1522672314))
			return CodePage2.KoreanJohabWin;
		if (name == StringTable.GetString(1522672298))
			return CodePage2.Utf16;
		if (name == StringTable.GetString(1522672282))
			return CodePage2.Vietnam;
		// An unknown or misspelt name silently becomes Default, which callers cannot tell apart
		// from an explicit default name.
		return CodePage2.Default;
	}

	/// <summary>
	/// Converts the encoding enumeration to the name of the string.
	/// </summary>
	public static string GetCodePageName(CodePage2 codePage)
	{
		// Each case returns the key that ParseCodePage compares against for that same value.
		switch (codePage)
		{
			// Default gives the first of the three names that ParseCodePage accepts for it.
			case CodePage2.Default:
				return StringTable.GetString(1522671628);
			case CodePage2.UsAscii:
				return StringTable.GetString(1522671840);
			case CodePage2.WesternEuropeanIso:
				return StringTable.GetString(1522671828);
			case CodePage2.CentralEuropeanIso:
				return StringTable.GetString(1522671812);
			case CodePage2.Latin3Iso:
				return StringTable.GetString(1522671796);
			case CodePage2.BalticIso:
				return StringTable.GetString(1522671780);
			case CodePage2.CyrillicIso:
				return StringTable.GetString(1522671764);
			case CodePage2.ArabicIso:
				return StringTable.GetString(1522671748);
			case CodePage2.GreekIso:
				return StringTable.GetString(1522672500);
			case CodePage2.HebrewIso:
				return StringTable.GetString(1522672484);
			case CodePage2.Latin5Iso:
				return StringTable.GetString(1522672468);
			case CodePage2.OemUs:
				return StringTable.GetString(1522672452);
			case CodePage2.WesternEuropeanDos:
				return StringTable.GetString(1522672459);
			case CodePage2.CentralEuropeanDos:
				return StringTable.GetString(1522672446);
			case CodePage2.CyrillicDos:
				return StringTable.GetString(1522672429);
			case CodePage2.TurkishDos:
				return StringTable.GetString(1522672400);
			case CodePage2.PortugeseDos:
				return StringTable.GetString(1522672391);
			case CodePage2.IcelandicDos:
				return StringTable.GetString(1522672394);
			case CodePage2.FrenchCanadaDos:
				return StringTable.GetString(1522672633);
			case CodePage2.ArabicDos:
				return StringTable.GetString(1522672620);
			case CodePage2.NordicDos:
				return StringTable.GetString(1522672595);
			case CodePage2.GreekModernDos:
				return StringTable.GetString(1522672582);
			case CodePage2.JapaneseDos:
				return StringTable.GetString(1522672565);
			case CodePage2.MacintoshRoman:
				return StringTable.GetString(1522672568);
			case CodePage2.TradChineseBig5:
				return StringTable.GetString(1522883748);
			case CodePage2.KoreanKsc5601:
				return StringTable.GetString(1522672552);
			case CodePage2.KoreanJohab:
				return StringTable.GetString(1522672542);
			case CodePage2.CyrillicDos866:
				return StringTable.GetString(1522672514);
			case CodePage2.CentralEurope:
				return StringTable.GetString(1522672241);
			case CodePage2.Cyrillic:
				return StringTable.GetString(1522672225);
			case CodePage2.English:
				return StringTable.GetString(1522672209);
			case CodePage2.SimpChineseOtherGb2312:
				return StringTable.GetString(1522679533);
			case CodePage2.Greek:
				return StringTable.GetString(1522672193);
			case CodePage2.Turkish:
				return StringTable.GetString(1522672177);
			case CodePage2.Hebrew:
				return StringTable.GetString(1522672161);
			case CodePage2.Arabic:
				return StringTable.GetString(1522672145);
			case CodePage2.Baltic:
				return StringTable.GetString(1522672129);
			case CodePage2.Thai:
				return StringTable.GetString(1522672369);
			case CodePage2.Japanese:
				return StringTable.GetString(1522672358);
			case CodePage2.SimpChinese:
				return StringTable.GetString(1522672343);
			case CodePage2.Korean:
				return StringTable.GetString(1522672324);
			case CodePage2.TradChinese:
				return StringTable.GetString(1522672309);
			case CodePage2.KoreanJohabWin:
				return StringTable.GetString(1522672314);
			case CodePage2.Utf16:
				return StringTable.GetString(1522672298);
			case CodePage2.Vietnam:
				return StringTable.GetString(1522672282);
		}
		// A value not listed, such as an integer cast to CodePage2, gets the Default name,
		// mirroring ParseCodePage's fallback.
		return StringTable.GetString(1522671628);
	}
}
