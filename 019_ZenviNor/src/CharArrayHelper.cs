/// <summary>
/// Gets and gives back char arrays through an optional accessor: with none it allocates fresh
/// arrays and release does nothing, and TakeCharArray hands back any previous array before reading.
/// </summary>
internal static class CharArrayHelper
{
	public static char[] ToCharArray(IArrayAccessor<char> accessor, int length)
	{
		return accessor == null ? new char[length] : accessor.ReadArray(length);
	}

	public static void ReleaseCharArray(IArrayAccessor<char> accessor, char[] array)
	{
		accessor?.__n0d62cddd12c4d4795dec26aa(array);
	}

	public static char[] TakeCharArray(IArrayAccessor<char> accessor, int length, char[] previous)
	{
		if (accessor == null)
		{
			return new char[length];
		}
		if (previous != null)
		{
			accessor.__n0d62cddd12c4d4795dec26aa(previous);
		}
		return accessor.ReadArray(length);
	}
}
