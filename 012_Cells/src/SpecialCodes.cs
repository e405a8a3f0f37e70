/// <summary>
/// Returns true only for the two codes 255 and 22016.
/// </summary>
internal abstract class SpecialCodes
{
	public static bool IsMarkerCode(int code)
	{
		return code == 255 || code == 22016;
	}
}
