/// <summary>
/// Emits one named attribute with a fixed value for every node. When the alignment given at
/// construction is Divided, it adds a second attribute of one line of text.
/// </summary>
internal sealed class ParagraphLevelWriter : RuleBase
{
	private readonly MatchContext alignment;

	internal ParagraphLevelWriter(MatchContext phoneticGuideAlignment)
	{
		alignment = phoneticGuideAlignment;
	}

	protected override void aapk(IStyledNode2 attr, RuleSink spl)
	{
		spl.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));

		if (alignment == MatchContext.Divided)
			spl.afsm(new NamedAttribute(StringTable2.Lookup(-2076441316), new CssNumber(1d, LengthUnit.LinesOfText)));
	}
}
