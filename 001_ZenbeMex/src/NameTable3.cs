/// <summary>
/// Holds a static tree of AlgorithmIdentifier2 values built by field initializers. RootKey is made
/// from a table string, and most entries come from RootKey.czgf with another table string. Key36
/// and Key37 are separate roots, Key38 to Key50 hang off Key34, and Key56 hangs off Key55. The
/// class is abstract with a protected constructor, so the values are reached through the static
/// fields.
/// </summary>
internal abstract class NameTable3
{
	/// <summary>
	/// Parent of most entries below. It must stay declared before them, since static fields
	/// initialize in text order and an earlier use would see null.
	/// </summary>
	public static readonly AlgorithmIdentifier2 RootKey = new AlgorithmIdentifier2(StringTable.cgza(1245985235));

	/// <summary>
	/// Key01 to Key35 each call czgf on RootKey with a different table string, in declaration
	/// order.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key01 = RootKey.czgf(StringTable.cgza(1245985221));

	public static readonly AlgorithmIdentifier2 Key02 = RootKey.czgf(StringTable.cgza(1245985201));

	public static readonly AlgorithmIdentifier2 Key03 = RootKey.czgf(StringTable.cgza(1245985197));

	public static readonly AlgorithmIdentifier2 Key04 = RootKey.czgf(StringTable.cgza(1245985177));

	public static readonly AlgorithmIdentifier2 Key05 = RootKey.czgf(StringTable.cgza(1245985173));

	public static readonly AlgorithmIdentifier2 Key06 = RootKey.czgf(StringTable.cgza(1245985153));

	public static readonly AlgorithmIdentifier2 Key07 = RootKey.czgf(StringTable.cgza(1245985149));

	public static readonly AlgorithmIdentifier2 Key08 = RootKey.czgf(StringTable.cgza(1245985129));

	public static readonly AlgorithmIdentifier2 Key09 = RootKey.czgf(StringTable.cgza(1245985125));

	public static readonly AlgorithmIdentifier2 Key10 = RootKey.czgf(StringTable.cgza(1245985105));

	public static readonly AlgorithmIdentifier2 Key11 = RootKey.czgf(StringTable.cgza(1245985101));

	public static readonly AlgorithmIdentifier2 Key12 = RootKey.czgf(StringTable.cgza(1245985081));

	public static readonly AlgorithmIdentifier2 Key13 = RootKey.czgf(StringTable.cgza(1245985077));

	public static readonly AlgorithmIdentifier2 Key14 = RootKey.czgf(StringTable.cgza(1245985057));

	public static readonly AlgorithmIdentifier2 Key15 = RootKey.czgf(StringTable.cgza(1245985053));

	public static readonly AlgorithmIdentifier2 Key16 = RootKey.czgf(StringTable.cgza(1245985033));

	public static readonly AlgorithmIdentifier2 Key17 = RootKey.czgf(StringTable.cgza(1245985029));

	public static readonly AlgorithmIdentifier2 Key18 = RootKey.czgf(StringTable.cgza(1245985009));

	public static readonly AlgorithmIdentifier2 Key19 = RootKey.czgf(StringTable.cgza(1245985005));

	public static readonly AlgorithmIdentifier2 Key20 = RootKey.czgf(StringTable.cgza(1245984985));

	public static readonly AlgorithmIdentifier2 Key21 = RootKey.czgf(StringTable.cgza(1245984981));

	public static readonly AlgorithmIdentifier2 Key22 = RootKey.czgf(StringTable.cgza(1245984961));

	public static readonly AlgorithmIdentifier2 Key23 = RootKey.czgf(StringTable.cgza(1245984957));

	public static readonly AlgorithmIdentifier2 Key24 = RootKey.czgf(StringTable.cgza(1245984937));

	public static readonly AlgorithmIdentifier2 Key25 = RootKey.czgf(StringTable.cgza(1245984933));

	public static readonly AlgorithmIdentifier2 Key26 = RootKey.czgf(StringTable.cgza(1245984913));

	public static readonly AlgorithmIdentifier2 Key27 = RootKey.czgf(StringTable.cgza(1245984908));

	public static readonly AlgorithmIdentifier2 Key28 = RootKey.czgf(StringTable.cgza(1245984895));

	public static readonly AlgorithmIdentifier2 Key29 = RootKey.czgf(StringTable.cgza(1245984874));

	public static readonly AlgorithmIdentifier2 Key30 = RootKey.czgf(StringTable.cgza(1245984868));

	public static readonly AlgorithmIdentifier2 Key31 = RootKey.czgf(StringTable.cgza(1245984850));

	public static readonly AlgorithmIdentifier2 Key32 = RootKey.czgf(StringTable.cgza(1245984840));

	public static readonly AlgorithmIdentifier2 Key33 = RootKey.czgf(StringTable.cgza(1245984836));

	public static readonly AlgorithmIdentifier2 Key34 = RootKey.czgf(StringTable.cgza(1245984816));

	public static readonly AlgorithmIdentifier2 Key35 = RootKey.czgf(StringTable.cgza(1245984812));

	/// <summary>
	/// Key36 and Key37 are built directly from their own strings rather than through czgf, so they
	/// do not depend on RootKey.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key36 = new AlgorithmIdentifier2(StringTable.cgza(1245984798));

	public static readonly AlgorithmIdentifier2 Key37 = new AlgorithmIdentifier2(StringTable.cgza(1245984772));

	/// <summary>
	/// Key38 to Key50 derive from Key34, which must keep its place above them for the same
	/// initialization-order reason.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key38 = Key34.czgf(StringTable.cgza(1247029289));

	/// <summary>
	/// Passes the same table id that Key56 uses, but under Key34 instead of Key55.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key39 = Key34.czgf(StringTable.cgza(1247106046));

	public static readonly AlgorithmIdentifier2 Key40 = Key34.czgf(StringTable.cgza(1246001365));

	public static readonly AlgorithmIdentifier2 Key41 = Key34.czgf(StringTable.cgza(1246001347));

	public static readonly AlgorithmIdentifier2 Key42 = Key34.czgf(StringTable.cgza(1246001337));

	public static readonly AlgorithmIdentifier2 Key43 = Key34.czgf(StringTable.cgza(1246001335));

	public static readonly AlgorithmIdentifier2 Key44 = Key34.czgf(StringTable.cgza(1245986784));

	public static readonly AlgorithmIdentifier2 Key45 = Key34.czgf(StringTable.cgza(1245986782));

	public static readonly AlgorithmIdentifier2 Key46 = Key34.czgf(StringTable.cgza(1245986772));

	public static readonly AlgorithmIdentifier2 Key47 = Key34.czgf(StringTable.cgza(1245986754));

	public static readonly AlgorithmIdentifier2 Key48 = Key34.czgf(StringTable.cgza(1245986744));

	public static readonly AlgorithmIdentifier2 Key49 = Key34.czgf(StringTable.cgza(1245986742));

	public static readonly AlgorithmIdentifier2 Key50 = Key34.czgf(StringTable.cgza(1245986723));

	/// <summary>
	/// From here through Key66 the entries return to RootKey as parent, except Key56.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key51 = RootKey.czgf(StringTable.cgza(1245986712));

	public static readonly AlgorithmIdentifier2 Key52 = RootKey.czgf(StringTable.cgza(1245986710));

	public static readonly AlgorithmIdentifier2 Key53 = RootKey.czgf(StringTable.cgza(1245986690));

	public static readonly AlgorithmIdentifier2 Key54 = RootKey.czgf(StringTable.cgza(1245986686));

	public static readonly AlgorithmIdentifier2 Key55 = RootKey.czgf(StringTable.cgza(1245986666));

	/// <summary>
	/// The only child of Key55; moved above Key55, it would call czgf on null during type
	/// initialization.
	/// </summary>
	public static readonly AlgorithmIdentifier2 Key56 = Key55.czgf(StringTable.cgza(1247106046));

	public static readonly AlgorithmIdentifier2 Key57 = RootKey.czgf(StringTable.cgza(1245986656));

	public static readonly AlgorithmIdentifier2 Key58 = RootKey.czgf(StringTable.cgza(1245986654));

	public static readonly AlgorithmIdentifier2 Key59 = RootKey.czgf(StringTable.cgza(1245986644));

	public static readonly AlgorithmIdentifier2 Key60 = RootKey.czgf(StringTable.cgza(1245986626));

	public static readonly AlgorithmIdentifier2 Key61 = RootKey.czgf(StringTable.cgza(1245986616));

	public static readonly AlgorithmIdentifier2 Key62 = RootKey.czgf(StringTable.cgza(1245986614));

	public static readonly AlgorithmIdentifier2 Key63 = RootKey.czgf(StringTable.cgza(1245986604));

	public static readonly AlgorithmIdentifier2 Key64 = RootKey.czgf(StringTable.cgza(1245986586));

	public static readonly AlgorithmIdentifier2 Key65 = RootKey.czgf(StringTable.cgza(1245986576));

	public static readonly AlgorithmIdentifier2 Key66 = RootKey.czgf(StringTable.cgza(1245986574));

	/// <summary>
	/// Protected and empty: instances exist only through subclasses, and the static fields need no
	/// instance.
	/// </summary>
	protected NameTable3()
	{
	}
}
