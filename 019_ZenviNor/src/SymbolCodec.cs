/// <summary>
/// Tests and rewrites names against resource-table strings, and shifts character codes by 61440.
/// ContainsKnownToken is true when any of four resource strings occurs in the path. NormalizeName
/// replaces five exact names with resource strings and returns any other name unchanged. Decoding
/// subtracts 61440 only from codes 61472 through 61695, so 61505 becomes 65 ('A'), and other codes
/// pass through unchanged. EncodeCharCode adds 61440 without a range check, so decoding reverses it
/// only for inputs 32 through 255.
/// </summary>
internal static class SymbolCodec {
    public static bool ContainsKnownToken(string path) {
        if (0 <= path.IndexOf(ResourceStrings2.GetString(-923445162)))
        {
            return true;
        }
        if (0 <= path.IndexOf(ResourceStrings2.GetString(-923521165)))
        {
            return true;
        }
        if (0 <= path.IndexOf(ResourceStrings2.GetString(-923521212)))
        {
            return true;
        }
        return 0 <= path.IndexOf(ResourceStrings2.GetString(-923521196));
	}

	public static string NormalizeName(string path)
	{
		if (path == ResourceStrings2.GetString(-923521243))
		{
			return ResourceStrings2.GetString(-923316577);
		}
		if (path == ResourceStrings2.GetString(-923521238))
		{
			return ResourceStrings2.GetString(-923522113);
		}
		if (path == ResourceStrings2.GetString(-923521220))
		{
			return ResourceStrings2.GetString(-923522113);
		}
		if (path == ResourceStrings2.GetString(-923521267))
		{
			return ResourceStrings2.GetString(-923530629);
		}
		if (path == ResourceStrings2.GetString(-923310864))
		{
			return ResourceStrings2.GetString(-923521255);
		}
		return path;
	}

	public static char DecodeCharCode(int ascii)
	{
		if (IsPrivateUseChar((ushort)ascii))
		{
			return (char)(ascii - 61440);
		}
		return (char)ascii;
	}

	public static string DecodeString(string asciiString)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(asciiString.Length);
		for (int i = 0; i < asciiString.Length; i++)
		{
			stringBuilder.Append(DecodeCharCode(asciiString[i]));
		}
		return stringBuilder.ToString();
	}

	public static bool IsPrivateUseChar(int asciiCode)
	{
		if (asciiCode < 61472)
		{
			return false;
		}
		return asciiCode <= 61695;
	}

	public static char EncodeCharCode(int ascii)
	{
		return (char)(ascii + 61440);
	}
}
