/// <summary>
/// Builds seven identifiers once, in the static constructor. The root comes from a pooled string.
/// The header, body and footer keys append their own pooled suffixes to the root's text. Each sub
/// key appends the same pooled suffix, also used for the body key, to its parent's text, so the
/// parents must be built first.
/// </summary>
internal sealed class ResourceKeys3 {
	public static readonly ObjectIdentifier RootKey;

	public static readonly ObjectIdentifier RootHeaderKey;

	public static readonly ObjectIdentifier RootBodyKey;

	public static readonly ObjectIdentifier RootFooterKey;

	public static readonly ObjectIdentifier RootHeaderSubKey;

	public static readonly ObjectIdentifier RootFooterSubKey;

	public static readonly ObjectIdentifier RootBodySubKey;

	static ResourceKeys3()
	{
		RootKey = new ObjectIdentifier(StringPool.Lookup(-188347629));
		RootHeaderKey = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341514));
		RootBodyKey = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341521));
		RootFooterKey = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341542));
		RootHeaderSubKey = new ObjectIdentifier(RootHeaderKey?.ToString() + StringPool.Lookup(-188341521));
		RootFooterSubKey = new ObjectIdentifier(RootFooterKey?.ToString() + StringPool.Lookup(-188341521));
		RootBodySubKey = new ObjectIdentifier(RootBodyKey?.ToString() + StringPool.Lookup(-188341521));
	}
}
