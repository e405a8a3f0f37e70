/// <summary>
/// Helper class.
/// </summary>
internal static class ObjectFactory
{
	/// <summary>
	/// Returns a new default value.
	/// </summary>
	public static RandomSource CreateDefault()
	{
		return new RandomSource();
	}

	/// <summary>
	/// Returns the given value or a new default one.
	/// </summary>
	public static RandomSource EnsureDefault(RandomSource source)
	{
		// A null argument is replaced by a new RandomSource, so this never returns null.
		return source ?? CreateDefault();
	}
}
