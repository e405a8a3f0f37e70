/// <summary>
/// Converter with a fixed key that applies to ConditionalAcceptor nodes and creates new
/// ConditionalAcceptor instances.
/// </summary>
internal sealed class LzlRule : ValueSizeConverter
{
	protected override string GetKey()
	{
		return StringDecoder.DecodeString(312809443);
	}
	public override bool IsApplicable(SceneNode node)
	{
		return node is ConditionalAcceptor;
	}
	protected override Annotation CreateNode()
	{
		return new ConditionalAcceptor();
	}
}
