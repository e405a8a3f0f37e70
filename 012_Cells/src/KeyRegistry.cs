/// <summary>
/// Holds five object identifiers, built once in the static constructor: a base identifier from a
/// pooled string and four identifiers that extend it.
/// </summary>
internal abstract class KeyRegistry
{
	public static readonly ObjectIdentifier BaseKey;

	public static readonly ObjectIdentifier ExtendedKey;

	public static readonly ObjectIdentifier SuffixedKey;

	public static readonly ObjectIdentifier ScopedKey;

	public static readonly ObjectIdentifier TaggedKey;

	static KeyRegistry()
	{
		BaseKey = new ObjectIdentifier(StringPool.Lookup(-188307906));
		// Each derived identifier is the base identifier's string form with a pooled suffix
		// appended, so BaseKey must be assigned first.
		ExtendedKey = new ObjectIdentifier(BaseKey?.ToString() + StringPool.Lookup(-188341521));
		SuffixedKey = new ObjectIdentifier(BaseKey?.ToString() + StringPool.Lookup(-188341514));
		ScopedKey = new ObjectIdentifier(BaseKey?.ToString() + StringPool.Lookup(-188341549));
		TaggedKey = new ObjectIdentifier(BaseKey?.ToString() + StringPool.Lookup(-188341542));
	}
}
