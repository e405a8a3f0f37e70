/// <summary>
/// Holds a fixed tree of identifier keys: RootArc comes from a string-table entry, and each other
/// key extends a parent key through Branch, several levels deep. Static initializers run in textual
/// order, so every key must appear after its parent; moving one above its parent would make it read
/// null. The three Alias fields hold the same references as their targets and are not new branches.
/// </summary>
internal sealed class ObjectIdentifiers
{
	/// <summary>
	/// Private, so the class serves only as a holder of static keys.
	/// </summary>
	private ObjectIdentifiers()
	{
	}

	/// <summary>
	/// Every other key in this class derives from this one.
	/// </summary>
	public static readonly ItemKey2 RootArc = new ItemKey2(StringTable.cgza(1246091730));

	public static readonly ItemKey2 FirstArc = RootArc.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 FirstArcAlias = FirstArc;

	public static readonly ItemKey2 FirstArcSubA = FirstArc.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 FirstArcSubB = FirstArc.Branch(StringTable.cgza(1247106046));

	/// <summary>
	/// Passes the same string-table argument that produced FirstArc from RootArc, now one level
	/// lower.
	/// </summary>
	public static readonly ItemKey2 FirstArcSubC = FirstArc.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 FirstArcSubD = FirstArc.Branch(StringTable.cgza(1247088225));

	public static readonly ItemKey2 SubBChildA = FirstArcSubB.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 SubBChildB = FirstArcSubB.Branch(StringTable.cgza(1247106046));

	public static readonly ItemKey2 SubBChildC = FirstArcSubB.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 SubCChildA = FirstArcSubC.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 SubCChildAAlias = SubCChildA;

	/// <summary>
	/// Despite its name, this key and the next two branch from SubCChildA, not from FirstArcSubC.
	/// </summary>
	public static readonly ItemKey2 SubCChildB = SubCChildA.Branch(StringTable.cgza(1247106046));

	public static readonly ItemKey2 SubCChildC = SubCChildA.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 SubCChildD = SubCChildA.Branch(StringTable.cgza(1247088225));

	/// <summary>
	/// Hangs directly off FirstArcSubC as a sibling of SubCChildA.
	/// </summary>
	public static readonly ItemKey2 SubE = FirstArcSubC.Branch(StringTable.cgza(1247106046));

	public static readonly ItemKey2 SubEChildA = SubE.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 SubEChildB = SubE.Branch(StringTable.cgza(1247106046));

	public static readonly ItemKey2 SubEChildC = SubE.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 SubEChildD = SubE.Branch(StringTable.cgza(1247088225));

	public static readonly ItemKey2 SubEChildE = SubE.Branch(StringTable.cgza(1246925883));

	public static readonly ItemKey2 SubEChildF = SubE.Branch(StringTable.cgza(1246925875));

	public static readonly ItemKey2 SubEChildFAlias = SubEChildF;

	/// <summary>
	/// SubFChildA, SubFDeepB and the DeepBChild keys form a chain from SubEChildF, and each
	/// DeepBChild is a direct child of SubFDeepB.
	/// </summary>
	public static readonly ItemKey2 SubFChildA = SubEChildF.Branch(StringTable.cgza(1247029289));

	/// <summary>
	/// Uses the same argument as SubFChildA, so this arc repeats at three successive levels, ending
	/// in DeepBChildA.
	/// </summary>
	public static readonly ItemKey2 SubFDeepB = SubFChildA.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 DeepBChildA = SubFDeepB.Branch(StringTable.cgza(1247029289));

	public static readonly ItemKey2 DeepBChildB = SubFDeepB.Branch(StringTable.cgza(1247106046));

	public static readonly ItemKey2 DeepBChildC = SubFDeepB.Branch(StringTable.cgza(1247088233));

	public static readonly ItemKey2 DeepBChildD = SubFDeepB.Branch(StringTable.cgza(1247088225));

	public static readonly ItemKey2 DeepBChildE = SubFDeepB.Branch(StringTable.cgza(1246925883));

	public static readonly ItemKey2 DeepBChildF = SubFDeepB.Branch(StringTable.cgza(1247280558));

	public static readonly ItemKey2 DeepBChildG = SubFDeepB.Branch(StringTable.cgza(1247278067));

	public static readonly ItemKey2 DeepBChildH = SubFDeepB.Branch(StringTable.cgza(1246925875));

	public static readonly ItemKey2 DeepBChildI = SubFDeepB.Branch(StringTable.cgza(1246925867));

	public static readonly ItemKey2 DeepBChildJ = SubFDeepB.Branch(StringTable.cgza(1246925981));

	public static readonly ItemKey2 DeepBChildK = SubFDeepB.Branch(StringTable.cgza(1246925955));

	public static readonly ItemKey2 DeepBChildL = SubFDeepB.Branch(StringTable.cgza(1246925946));

	public static readonly ItemKey2 DeepBChildM = SubFDeepB.Branch(StringTable.cgza(1246925937));

	public static readonly ItemKey2 DeepBChildN = SubFDeepB.Branch(StringTable.cgza(1246925928));
}
