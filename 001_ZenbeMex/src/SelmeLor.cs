/// <summary>
/// Holds one static check, d, which returns false on every call.
/// </summary>
internal static class SelmeLor
{
	internal static bool d()
	{
		return false;
	}
}
