/// <summary>
/// Its only member, d, takes no arguments and always returns false.
/// </summary>
internal static class UFx
{
	internal static bool d()
	{
		return false;
	}
}
