/// <summary>
/// Exposes eight setting names through static methods that call the decoder on every request
/// instead of keeping the text in fields. The public Characters and BlockRanges arrays get no
/// initializer here, so they stay null until assigned.
/// </summary>
internal sealed class MetadataNames2
{
	public static char[] Characters;

	public static UnicodeBlockRange[][] BlockRanges;

	public static string GetSettingName1()
	{
		return StringDecoder.DecodeString(312475742);
	}

	public static string GetSettingName2()
	{
		return StringDecoder.DecodeString(312475732);
	}

	public static string GetSettingName3()
	{
		return StringDecoder.DecodeString(312475754);
	}

	public static string GetSettingName4()
	{
		return StringDecoder.DecodeString(312475744);
	}

	public static string GetSettingName5()
	{
		return StringDecoder.DecodeString(312475766);
	}

	public static string GetSettingName6()
	{
		return StringDecoder.DecodeString(312475656);
	}

	public static string GetSettingName7()
	{
		return StringDecoder.DecodeString(312475679);
	}

	public static string GetSettingName8()
	{
		return StringDecoder.DecodeString(312507625);
	}
}
