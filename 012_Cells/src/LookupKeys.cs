/// <summary>
/// Holds a fixed set of shared identifiers, each built once from a pooled string when the type's
/// static fields are initialized, and read through the class name. The class is abstract, so the
/// fields are used without an instance, and because they are readonly they cannot be reassigned
/// after initialization.
/// </summary>
internal abstract class LookupKeys
{
	/// <summary>
	/// Static initializers run in declaration order, so this is the first StringPool lookup made
	/// when the type is initialized.
	/// </summary>
	public static readonly ObjectIdentifier LookupKey01 = new ObjectIdentifier(StringPool.Lookup(-188221530));
	/// <summary>
	/// Every field follows the same pattern: one pool lookup wrapped in a new ObjectIdentifier.
	/// Because each field gets its own new instance, no two fields share an identifier object even
	/// if their strings match.
	/// </summary>
	public static readonly ObjectIdentifier LookupKey02 = new ObjectIdentifier(StringPool.Lookup(-188221563));
	public static readonly ObjectIdentifier LookupKey03 = new ObjectIdentifier(StringPool.Lookup(-188221544));
	public static readonly ObjectIdentifier LookupKey04 = new ObjectIdentifier(StringPool.Lookup(-188221840));
	public static readonly ObjectIdentifier LookupKey05 = new ObjectIdentifier(StringPool.Lookup(-188221880));
	public static readonly ObjectIdentifier LookupKey06 = new ObjectIdentifier(StringPool.Lookup(-188221920));
	public static readonly ObjectIdentifier LookupKey07 = new ObjectIdentifier(StringPool.Lookup(-188221896));
	public static readonly ObjectIdentifier LookupKey08 = new ObjectIdentifier(StringPool.Lookup(-188221936));
	public static readonly ObjectIdentifier LookupKey09 = new ObjectIdentifier(StringPool.Lookup(-188221720));
	public static readonly ObjectIdentifier LookupKey10 = new ObjectIdentifier(StringPool.Lookup(-188221760));
	public static readonly ObjectIdentifier LookupKey11 = new ObjectIdentifier(StringPool.Lookup(-188221733));
	public static readonly ObjectIdentifier LookupKey12 = new ObjectIdentifier(StringPool.Lookup(-188221774));
	public static readonly ObjectIdentifier LookupKey13 = new ObjectIdentifier(StringPool.Lookup(-188221803));
	public static readonly ObjectIdentifier LookupKey14 = new ObjectIdentifier(StringPool.Lookup(-188233364));
	public static readonly ObjectIdentifier LookupKey15 = new ObjectIdentifier(StringPool.Lookup(-188233401));
	public static readonly ObjectIdentifier LookupKey16 = new ObjectIdentifier(StringPool.Lookup(-188233378));
	public static readonly ObjectIdentifier LookupKey17 = new ObjectIdentifier(StringPool.Lookup(-188233423));
	public static readonly ObjectIdentifier LookupKey18 = new ObjectIdentifier(StringPool.Lookup(-188233461));
	public static readonly ObjectIdentifier LookupKey19 = new ObjectIdentifier(StringPool.Lookup(-188233235));
	public static readonly ObjectIdentifier LookupKey20 = new ObjectIdentifier(StringPool.Lookup(-188233273));
	public static readonly ObjectIdentifier LookupKey21 = new ObjectIdentifier(StringPool.Lookup(-188233255));
	public static readonly ObjectIdentifier LookupKey22 = new ObjectIdentifier(StringPool.Lookup(-188233293));
	public static readonly ObjectIdentifier LookupKey23 = new ObjectIdentifier(StringPool.Lookup(-188233323));
	public static readonly ObjectIdentifier LookupKey24 = new ObjectIdentifier(StringPool.Lookup(-188233617));
	public static readonly ObjectIdentifier LookupKey25 = new ObjectIdentifier(StringPool.Lookup(-188233663));
	/// <summary>
	/// LookupKey26 is the last field, giving 26 identifiers in all. Each one is created during
	/// static initialization whether or not it is used later.
	/// </summary>
	public static readonly ObjectIdentifier LookupKey26 = new ObjectIdentifier(StringPool.Lookup(-188233637));
}
