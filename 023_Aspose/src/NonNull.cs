/// <summary>
/// Checks value with Guard.ThrowIfNull, then returns ObjectSerializer.Passthrough of it.
/// </summary>
internal static class NonNull
{
	public static T Require<T>(T value)
	{
		Guard.ThrowIfNull((object)value, ResourceCache.Lookup(596716125));
		return ObjectSerializer.Passthrough<T>(value);
	}
}
