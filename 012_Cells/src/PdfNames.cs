/// <summary>
/// Holds shared ObjectIdentifier constants whose text comes from StringPool lookups. The later ones
/// append a looked-up suffix to BaseName or IntermediateName, so their names share those prefixes.
/// The two copy fields refer to the same instances as AlternateName and NestedName.
/// </summary>
internal abstract class PdfNames
{
	public static readonly ObjectIdentifier NameOne = new ObjectIdentifier(StringPool.Lookup(-188301613));

	public static readonly ObjectIdentifier NameTwo = new ObjectIdentifier(StringPool.Lookup(-188301794));

	public static readonly ObjectIdentifier NameThree = new ObjectIdentifier(StringPool.Lookup(-188301691));

	public static readonly ObjectIdentifier NameFour = new ObjectIdentifier(StringPool.Lookup(-188301685));

	public static readonly ObjectIdentifier NameFive = new ObjectIdentifier(StringPool.Lookup(-188301588));

	public static readonly ObjectIdentifier NameSix = new ObjectIdentifier(StringPool.Lookup(-188301571));

	public static readonly ObjectIdentifier NameSeven = new ObjectIdentifier(StringPool.Lookup(-188304191));

	public static readonly ObjectIdentifier NameEight = new ObjectIdentifier(StringPool.Lookup(-188304170));

	public static readonly ObjectIdentifier NameNine = new ObjectIdentifier(StringPool.Lookup(-188304217));

	public static readonly ObjectIdentifier NameTen = new ObjectIdentifier(StringPool.Lookup(-188349700));

	public static readonly ObjectIdentifier NameEleven = new ObjectIdentifier(StringPool.Lookup(-188304204));

	public static readonly ObjectIdentifier NameTwelve = new ObjectIdentifier(StringPool.Lookup(-188304255));

	public static readonly ObjectIdentifier NameThirteen = new ObjectIdentifier(StringPool.Lookup(-188304228));

	/// <summary>
	/// Static fields initialize in declaration order, so BaseName and IntermediateName must stay
	/// above the fields that append to them. Moved below those fields, they would still be null
	/// when read.
	/// </summary>
	public static readonly ObjectIdentifier BaseName = new ObjectIdentifier(StringPool.Lookup(-188235551));

	public static readonly ObjectIdentifier DerivedName = new ObjectIdentifier(BaseName + StringPool.Lookup(-188341521));

	public static readonly ObjectIdentifier IntermediateName = new ObjectIdentifier(BaseName + StringPool.Lookup(-188303508));

	public static readonly ObjectIdentifier NestedName = new ObjectIdentifier(IntermediateName + StringPool.Lookup(-188341514));

	/// <summary>
	/// This uses the same suffix key as DerivedName, so it differs from DerivedName only by the
	/// extra part that IntermediateName adds after BaseName.
	/// </summary>
	public static readonly ObjectIdentifier AlternateName = new ObjectIdentifier(IntermediateName + StringPool.Lookup(-188341521));

	public static readonly ObjectIdentifier AlternateNameCopy = AlternateName;

	public static readonly ObjectIdentifier NestedNameCopy = NestedName;
}
