/// <summary>
/// Adds one fixed rule entry to every builder, and a second entry with a 1 em length only when the
/// mode given at construction is ConvertToGrayscale.
/// </summary>
internal sealed class ModeAwareWriter : AttributeWriterBase
{
	private readonly MatchContext mode;

	internal ModeAwareWriter(MatchContext mode)
	{
		this.mode = mode;
	}

	protected override void WriteModeFlags(IEditableNameTree tree, AttributeBuilder builder)
	{
		builder.Add(new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol058));
		if (mode == MatchContext.ConvertToGrayscale)
		{
			builder.Add(new RuleEntry(StringTable.GetString(1247615912), new CssLength(1.0, LengthUnit.Em)));
		}
	}
}
