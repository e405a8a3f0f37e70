/// <summary>
/// Static identifiers built as a chain: RootBranch under Root, Group under RootBranch, four
/// identifiers under Group, and a separate AlternateRoot. Field initializers run in text order, so
/// each parent exists before its Branch call.
/// </summary>
internal abstract class WellKnownIds
{
	public static readonly ObjectIdentifier Root = new ObjectIdentifier(StringPool.Lookup(-188235551));

	public static readonly ObjectIdentifier RootBranch = Root.Branch(StringPool.Lookup(-187771478));

	public static readonly ObjectIdentifier Group = RootBranch.Branch(StringPool.Lookup(-187720485));

	public static readonly ObjectIdentifier Primary = Group.Branch(StringPool.Lookup(-187720485));

	public static readonly ObjectIdentifier Secondary = Group.Branch(StringPool.Lookup(-187711090));

	public static readonly ObjectIdentifier Tertiary = Group.Branch(StringPool.Lookup(-187771430));

	public static readonly ObjectIdentifier Extended = Group.Branch(StringPool.Lookup(-187771486));

	public static readonly ObjectIdentifier AlternateRoot = new ObjectIdentifier(StringPool.Lookup(-188233637));
}
