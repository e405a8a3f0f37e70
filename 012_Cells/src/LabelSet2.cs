/// <summary>
/// Defines twenty object identifiers, built by appending pooled suffix strings to the text of a
/// parent identifier. BaseLabel is a root, and NestedLabel and GroupLabel hang under it.
/// DeepNestedLabel extends NestedLabel, and fifteen labels from PrefixedLabel to FootedLabel extend
/// GroupLabel. StandaloneLabel comes from its own string. The static constructor assigns each
/// parent before its children, so every parent is set when its ToString() is read. NestedLabel,
/// DeepNestedLabel and PrefixedLabel use the same suffix under different parents, as do GroupLabel
/// and ChainedLabel.
/// </summary>
internal abstract class LabelSet2
{
	public static readonly ObjectIdentifier BaseLabel;

	public static readonly ObjectIdentifier NestedLabel;

	public static readonly ObjectIdentifier DeepNestedLabel;

	public static readonly ObjectIdentifier GroupLabel;

	public static readonly ObjectIdentifier PrefixedLabel;

	public static readonly ObjectIdentifier LinkedLabel;

	public static readonly ObjectIdentifier ChainedLabel;

	public static readonly ObjectIdentifier IndexedLabel;

	public static readonly ObjectIdentifier TaggedLabel;

	public static readonly ObjectIdentifier MarkedLabel;

	public static readonly ObjectIdentifier LinedLabel;

	public static readonly ObjectIdentifier FramedLabel;

	public static readonly ObjectIdentifier BorderedLabel;

	public static readonly ObjectIdentifier ShadedLabel;

	public static readonly ObjectIdentifier FilledLabel;

	public static readonly ObjectIdentifier PaddedLabel;

	public static readonly ObjectIdentifier SpacedLabel;

	public static readonly ObjectIdentifier AlignedLabel;

	public static readonly ObjectIdentifier FootedLabel;

	public static readonly ObjectIdentifier StandaloneLabel;

	static LabelSet2()
	{
		BaseLabel = new ObjectIdentifier(StringPool.Lookup(-188347629));
		NestedLabel = new ObjectIdentifier(BaseLabel?.ToString() + StringPool.Lookup(-188341521));
		DeepNestedLabel = new ObjectIdentifier(NestedLabel?.ToString() + StringPool.Lookup(-188341521));
		GroupLabel = new ObjectIdentifier(BaseLabel?.ToString() + StringPool.Lookup(-188341549));
		PrefixedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188341521));
		LinkedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188341514));
		ChainedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188341549));
		IndexedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188341542));
		TaggedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188341587));
		MarkedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347424));
		LinedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347413));
		FramedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347406));
		BorderedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347451));
		ShadedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347444));
		FilledLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347434));
		PaddedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347432));
		SpacedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347486));
		AlignedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347468));
		FootedLabel = new ObjectIdentifier(GroupLabel?.ToString() + StringPool.Lookup(-188347458));
		StandaloneLabel = new ObjectIdentifier(StringPool.Lookup(-188347520));
	}
}
