/// <summary>
/// Maps a TiffTagKey to an int by indexing a static array with the key's numeric value.
/// </summary>
internal sealed class TiffTagLookup
{
	#region Fields and Properties

	private static int[] _indices;

	public static int LookupIndex(TiffTagKey key)
	{
		return TiffTagLookup._indices[(int)key];
	}

	#endregion //Fields and Properties
}
