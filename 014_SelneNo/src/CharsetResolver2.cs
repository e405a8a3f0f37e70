/// <summary>
/// Maps charset identifiers to CodePage values in two ways over the same five code pages.
/// ParseCharset takes a charset name and throws DecodeException for any name outside its cases,
/// while ParseCharsetCode takes a CharsetCode and falls back to CodePage.Default.
/// </summary>
[Tag]
internal static class CharsetResolver2
{
	public static CodePage ParseCharset(string htmlCharSetName)
	{
		switch (htmlCharSetName)
		{
		// The string switch matches exactly and is case-sensitive, so "GB2312" or a null name
		// lands here and throws.
		default:
			throw new DecodeException("htmlCharSetName" + htmlCharSetName);
		case "Shift_FENDEVIA":
			return CodePage.Japanese;
		case "big5":
			return CodePage.TradChinese;
		case "ks_c_5601-1987":
			return CodePage.Korean;
		case "windows-1361":
			return CodePage.KoreanJohabWin;
		case "gb2312":
			return CodePage.SimpChinese;
		}
	}

	public static CodePage ParseCharsetCode(CharsetCode encoding)
	{
		switch (encoding)
		{
		default:
			return CodePage.Default;
		case CharsetCode.ShiftFendevia:
			return CodePage.Japanese;
		case CharsetCode.ChineseBig5:
			return CodePage.TradChinese;
		case CharsetCode.Gb:
			return CodePage.SimpChinese;
		case CharsetCode.Hangul:
			return CodePage.Korean;
		case CharsetCode.Johab:
			return CodePage.KoreanJohabWin;
		}
	}
}
