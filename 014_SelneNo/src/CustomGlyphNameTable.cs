/// <summary>
/// Formats a counter value as the symbol at (value − start value); values outside the symbol range
/// go to the style's resolved style instead.
/// </summary>
internal sealed class CustomGlyphNameTable : CounterFormatter
{
	public CustomGlyphNameTable(CounterStyleDefinition style) : base(style)
	{
	}

	public override string Format(int value)
	{
		if (value < GetStyle().GetStartValue() || value >= GetStyle().GetSymbols().Count + GetStyle().GetStartValue())
		{
			return GetStyle().ResolveStyle().Format(value);
		}
		return GetStyle().GetSymbols()[value - GetStyle().GetStartValue()];
	}
}
