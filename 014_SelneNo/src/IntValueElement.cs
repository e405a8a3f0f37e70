/// <summary>
/// Content block holding one integer. Accept writes it as an entry line, then the value formatted
/// by HexEncoder.FormatInteger, then a footer.
/// </summary>
internal sealed class IntValueElement : ContentBlock
{
	private int value;

	internal IntValueElement(RenderContext3 context)
		: base(context)
	{
	}

	internal void SetValue(int i)
	{
		value = i;
	}

	internal int Value()
	{
		return value;
	}

	public override void Accept(IndexTableWriter writer)
	{
		writer.WriteEntry(this);
		writer.WriteLine(HexEncoder.FormatInteger(value));
		writer.WriteFooter();
	}
}
