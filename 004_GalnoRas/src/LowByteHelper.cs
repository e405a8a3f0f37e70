/// <summary>
/// Compares integers by their lowest eight bits only, so 0x1FF and 0x2FF both mask to 0xFF and
/// count as equal.
/// </summary>
[CodecMarker]
[Option("Aspose.Language", true, false)]
internal static class LowByteHelper
{
	public static bool AreLowBytesEqual(int first, int second)
	{
		return GetLowByte(first) == GetLowByte(second);
	}

	public static int GetLowByte(int value)
	{
		return value & 0xFF;
	}
}
