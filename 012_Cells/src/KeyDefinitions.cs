/// <summary>
/// Builds a fixed tree of twenty-one identifiers once, when the type is first used. Each child is
/// made from its parent's text with a pooled string appended, so every key starts with its parent's
/// text. The fields are read-only after the static constructor runs, and the abstract class cannot
/// be instantiated, so it serves only as a holder for these shared values.
/// </summary>
internal abstract class KeyDefinitions
{
	public static readonly ObjectIdentifier RootKey;

	public static readonly ObjectIdentifier ChildKey01;

	public static readonly ObjectIdentifier ChildKey02;

	public static readonly ObjectIdentifier ChildKey03;

	public static readonly ObjectIdentifier ChildKey04;

	public static readonly ObjectIdentifier ChildKey05;

	public static readonly ObjectIdentifier ChildKey06;

	public static readonly ObjectIdentifier ChildKey07;

	public static readonly ObjectIdentifier ChildKey08;

	public static readonly ObjectIdentifier ChildKey09;

	public static readonly ObjectIdentifier ChildKey10;

	public static readonly ObjectIdentifier ChildKey11;

	public static readonly ObjectIdentifier ChildKey12;

	public static readonly ObjectIdentifier ChildKey13;

	public static readonly ObjectIdentifier ChildKey14;

	public static readonly ObjectIdentifier ChildKey15;

	public static readonly ObjectIdentifier ChildKey16;

	public static readonly ObjectIdentifier ChildKey17;

	public static readonly ObjectIdentifier ChildKey18;

	public static readonly ObjectIdentifier ChildKey19;

	public static readonly ObjectIdentifier ChildKey20;

	/// <summary>
	/// Assignment order matters, because every parent is assigned before any child reads it. If a
	/// parent were still null, the ?. would yield null and concatenation would treat it as empty,
	/// so the child would silently hold just its suffix.
	/// </summary>
	static KeyDefinitions()
	{
		RootKey = new ObjectIdentifier(StringPool.Lookup(-188222224));
		ChildKey01 = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341736));
		ChildKey02 = new ObjectIdentifier(ChildKey01?.ToString() + StringPool.Lookup(-188341521));
		ChildKey03 = new ObjectIdentifier(ChildKey01?.ToString() + StringPool.Lookup(-188341514));
		ChildKey04 = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341511));
		// The same pooled suffix can sit under different parents; the one used here also forms
		// ChildKey02 and ChildKey06.
		ChildKey05 = new ObjectIdentifier(ChildKey04?.ToString() + StringPool.Lookup(-188341521));
		ChildKey06 = new ObjectIdentifier(ChildKey05?.ToString() + StringPool.Lookup(-188341521));
		ChildKey07 = new ObjectIdentifier(ChildKey04?.ToString() + StringPool.Lookup(-188341514));
		ChildKey08 = new ObjectIdentifier(ChildKey07?.ToString() + StringPool.Lookup(-188341521));
		// ChildKey09 heads the widest branch: ChildKey10 gets four children and ChildKey15 gets
		// five.
		ChildKey09 = new ObjectIdentifier(RootKey?.ToString() + StringPool.Lookup(-188341556));
		ChildKey10 = new ObjectIdentifier(ChildKey09?.ToString() + StringPool.Lookup(-188341521));
		ChildKey11 = new ObjectIdentifier(ChildKey10?.ToString() + StringPool.Lookup(-188341521));
		ChildKey12 = new ObjectIdentifier(ChildKey10?.ToString() + StringPool.Lookup(-188341514));
		ChildKey13 = new ObjectIdentifier(ChildKey10?.ToString() + StringPool.Lookup(-188341549));
		ChildKey14 = new ObjectIdentifier(ChildKey10?.ToString() + StringPool.Lookup(-188341542));
		ChildKey15 = new ObjectIdentifier(ChildKey09?.ToString() + StringPool.Lookup(-188341514));
		ChildKey16 = new ObjectIdentifier(ChildKey15?.ToString() + StringPool.Lookup(-188341521));
		ChildKey17 = new ObjectIdentifier(ChildKey15?.ToString() + StringPool.Lookup(-188341514));
		ChildKey18 = new ObjectIdentifier(ChildKey15?.ToString() + StringPool.Lookup(-188341549));
		ChildKey19 = new ObjectIdentifier(ChildKey15?.ToString() + StringPool.Lookup(-188341542));
		ChildKey20 = new ObjectIdentifier(ChildKey15?.ToString() + StringPool.Lookup(-188341587));
	}
}
