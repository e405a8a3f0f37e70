/// <summary>
/// Text run given a fixed string at creation and laid out from the context's cboy of its two
/// values.
/// </summary>
internal sealed class SymbolRun : BaseTextRun
{
	internal SymbolRun(int barIndex, int valueCount)
		: base(barIndex, valueCount)
	{
		afiv(jqq.cgza(1247126148));
	}

	protected override void ApplyLayout(DrawContext context)
	{
		afix(context.cboy(cjpl(), cjpm()));
	}
}
