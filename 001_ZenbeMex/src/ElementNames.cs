/// <summary>
/// Fixed tree of resource keys, built once when the class is first used; each key extends its
/// parent by one looked-up segment through Branch.
/// </summary>
internal abstract class ElementNames
{
	protected ElementNames() { }

	/// <summary>
	/// Each key is made from its parent by Branch; Child1 through Child5 all hang from Level2.
	/// </summary>
	public static readonly ResourceKey2 Root =
		new ResourceKey2(StringTable2.Lookup(-2077923695));
	/// <summary>
	/// Static initializers run in declaration order, so every parent must stay above its children;
	/// a child moved above its parent would call Branch on a field that is still null.
	/// </summary>
	public static readonly ResourceKey2 Level1 =
		Root.Branch(StringTable2.Lookup(-2076898735));
	public static readonly ResourceKey2 Level2 =
		Level1.Branch(StringTable2.Lookup(-2076898735));
	public static readonly ResourceKey2 CategoryLevel3 =
		Level2.Branch(StringTable2.Lookup(-2076898735));
	public static readonly ResourceKey2 Child1 =
		Level2.Branch(StringTable2.Lookup(-2076934533));
	public static readonly ResourceKey2 Child2 =
		Level2.Branch(StringTable2.Lookup(-2076955947));
	public static readonly ResourceKey2 Child3 =
		Level2.Branch(StringTable2.Lookup(-2076955955));
	public static readonly ResourceKey2 Child4 =
		Level2.Branch(StringTable2.Lookup(-2076985968));
	public static readonly ResourceKey2 Child5 =
		Level2.Branch(StringTable2.Lookup(-2076779524));
	public static readonly ResourceKey2 GrandChild =
		Child5.Branch(StringTable2.Lookup(-2076898735));
}
