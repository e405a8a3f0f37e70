/// <summary>
/// Render adds one fixed named attribute of kind ValueKind3.cjfc to the sink and ignores graphics.
/// </summary>
internal sealed class RenderDefaultPart : RuleBase
{
	public RenderDefaultPart()
	{
	}

	protected override void Render(IStyledNode2 graphics, RuleSink path)
	{
		path.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
	}
}
