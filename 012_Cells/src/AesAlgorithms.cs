/// <summary>
/// Defines a set of static ObjectIdentifier values arranged as a tree under RootId, each taking its
/// text from StringPool.Lookup with an integer key. BaseId and its twenty children are made with
/// Branch. RootChild and AltBranch, and their twenty-one and sixteen nodes, are built by applying +
/// to a parent identifier and a pooled string and passing the result to the ObjectIdentifier
/// constructor. Static fields initialize in textual order, so each parent sits above the fields
/// that read it; moving a child above its parent would make it read a null parent during type
/// initialization. The class has no instance state and no methods.
/// </summary>
internal sealed class AesAlgorithms
{
	/// <summary>
	/// Root of every identifier in the class; all other fields derive from it directly or through
	/// BaseId, RootChild or AltBranch, so it must stay the first field.
	/// </summary>
	public static readonly ObjectIdentifier RootId = new ObjectIdentifier(StringPool.Lookup(-188346735));

	/// <summary>
	/// Parent of BaseChild01 through BaseChild20, each of which calls Branch on it with its own
	/// pooled key, so only the key tells them apart.
	/// </summary>
	public static readonly ObjectIdentifier BaseId = RootId.Branch(StringPool.Lookup(-187711090));

	public static readonly ObjectIdentifier BaseChild01 = BaseId.Branch(StringPool.Lookup(-187720485));

	/// <summary>
	/// Uses the same pool key, -187711090, as BaseId, so this child's text is the same string that
	/// BaseId added under RootId.
	/// </summary>
	public static readonly ObjectIdentifier BaseChild02 = BaseId.Branch(StringPool.Lookup(-187711090));

	public static readonly ObjectIdentifier BaseChild03 = BaseId.Branch(StringPool.Lookup(-187771430));

	public static readonly ObjectIdentifier BaseChild04 = BaseId.Branch(StringPool.Lookup(-187771486));

	public static readonly ObjectIdentifier BaseChild05 = BaseId.Branch(StringPool.Lookup(-187771478));

	public static readonly ObjectIdentifier BaseChild06 = BaseId.Branch(StringPool.Lookup(-187769318));

	public static readonly ObjectIdentifier BaseChild07 = BaseId.Branch(StringPool.Lookup(-187771470));

	public static readonly ObjectIdentifier BaseChild08 = BaseId.Branch(StringPool.Lookup(-187769118));

	public static readonly ObjectIdentifier BaseChild09 = BaseId.Branch(StringPool.Lookup(-187769110));

	public static readonly ObjectIdentifier BaseChild10 = BaseId.Branch(StringPool.Lookup(-187769102));

	public static readonly ObjectIdentifier BaseChild11 = BaseId.Branch(StringPool.Lookup(-187771462));

	public static readonly ObjectIdentifier BaseChild12 = BaseId.Branch(StringPool.Lookup(-187769147));

	public static readonly ObjectIdentifier BaseChild13 = BaseId.Branch(StringPool.Lookup(-187944129));

	public static readonly ObjectIdentifier BaseChild14 = BaseId.Branch(StringPool.Lookup(-187769140));

	public static readonly ObjectIdentifier BaseChild15 = BaseId.Branch(StringPool.Lookup(-188350104));

	public static readonly ObjectIdentifier BaseChild16 = BaseId.Branch(StringPool.Lookup(-187769129));

	public static readonly ObjectIdentifier BaseChild17 = BaseId.Branch(StringPool.Lookup(-188350093));

	public static readonly ObjectIdentifier BaseChild18 = BaseId.Branch(StringPool.Lookup(-187769122));

	public static readonly ObjectIdentifier BaseChild19 = BaseId.Branch(StringPool.Lookup(-188341715));

	public static readonly ObjectIdentifier BaseChild20 = BaseId.Branch(StringPool.Lookup(-187769183));

	/// <summary>
	/// Built with + rather than Branch. Its pool key is the same one that RootChildNode01 and
	/// AltBranchNode01 append, so the first node under RootChild repeats RootChild's own suffix.
	/// </summary>
	public static readonly ObjectIdentifier RootChild = new ObjectIdentifier(RootId + StringPool.Lookup(-188341521));

	/// <summary>
	/// Every RootChildNode field appends its own pooled suffix to RootChild, so changing
	/// RootChild's key moves all twenty-one of them.
	/// </summary>
	public static readonly ObjectIdentifier RootChildNode01 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188341521));

	public static readonly ObjectIdentifier RootChildNode02 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188341514));

	public static readonly ObjectIdentifier RootChildNode03 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188341549));

	public static readonly ObjectIdentifier RootChildNode04 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188341542));

	public static readonly ObjectIdentifier RootChildNode05 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188341587));

	public static readonly ObjectIdentifier RootChildNode06 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188347424));

	public static readonly ObjectIdentifier RootChildNode07 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188347413));

	/// <summary>
	/// From here on the RootChildNode keys differ from the AltBranchNode keys; nodes 01 to 07 of
	/// the two groups share their keys.
	/// </summary>
	public static readonly ObjectIdentifier RootChildNode08 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350086));

	public static readonly ObjectIdentifier RootChildNode09 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350132));

	public static readonly ObjectIdentifier RootChildNode10 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350122));

	public static readonly ObjectIdentifier RootChildNode11 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350120));

	public static readonly ObjectIdentifier RootChildNode12 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350174));

	public static readonly ObjectIdentifier RootChildNode13 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350156));

	public static readonly ObjectIdentifier RootChildNode14 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350146));

	public static readonly ObjectIdentifier RootChildNode15 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350208));

	public static readonly ObjectIdentifier RootChildNode16 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350198));

	public static readonly ObjectIdentifier RootChildNode17 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350180));

	public static readonly ObjectIdentifier RootChildNode18 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188349978));

	public static readonly ObjectIdentifier RootChildNode19 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188349976));

	public static readonly ObjectIdentifier RootChildNode20 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188349966));

	public static readonly ObjectIdentifier RootChildNode21 = new ObjectIdentifier(RootChild + StringPool.Lookup(-188350012));

	/// <summary>
	/// Second subtree under RootId, built like RootChild but with key -188341549, the same key that
	/// RootChildNode03 and AltBranchNode03 append.
	/// </summary>
	public static readonly ObjectIdentifier AltBranch = new ObjectIdentifier(RootId + StringPool.Lookup(-188341549));

	/// <summary>
	/// AltBranchNode01 through AltBranchNode07 append the same pool keys, in the same order, as
	/// RootChildNode01 through RootChildNode07, so those pairs differ only in their parent,
	/// RootChild or AltBranch.
	/// </summary>
	public static readonly ObjectIdentifier AltBranchNode01 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188341521));

	public static readonly ObjectIdentifier AltBranchNode02 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188341514));

	public static readonly ObjectIdentifier AltBranchNode03 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188341549));

	public static readonly ObjectIdentifier AltBranchNode04 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188341542));

	public static readonly ObjectIdentifier AltBranchNode05 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188341587));

	public static readonly ObjectIdentifier AltBranchNode06 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347424));

	public static readonly ObjectIdentifier AltBranchNode07 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347413));

	public static readonly ObjectIdentifier AltBranchNode08 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347406));

	public static readonly ObjectIdentifier AltBranchNode09 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347451));

	public static readonly ObjectIdentifier AltBranchNode10 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347444));

	public static readonly ObjectIdentifier AltBranchNode11 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347434));

	public static readonly ObjectIdentifier AltBranchNode12 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347432));

	public static readonly ObjectIdentifier AltBranchNode13 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347486));

	public static readonly ObjectIdentifier AltBranchNode14 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347468));

	public static readonly ObjectIdentifier AltBranchNode15 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347458));

	/// <summary>
	/// Last field of the class; any node added under AltBranch must be declared after AltBranch so
	/// that AltBranch is already set when the node reads it.
	/// </summary>
	public static readonly ObjectIdentifier AltBranchNode16 = new ObjectIdentifier(AltBranch + StringPool.Lookup(-188347067));
}
