/// <summary>
/// Sets ceft's size from the context and adds half of bkgd to bkgl when bkga contains either
/// resource string; it does nothing when bkgd and bkgf are both 0 or less.
/// </summary>
internal class TextWidthCalculator : LayoutOperationBase
{
	public TextWidthCalculator(OperandReader2 reader)
		: base(reader)
	{
		this.cefq(reader.Operands.bacr());
	}

	public TextWidthCalculator(string text, OperandReader2 reader)
		: base(reader)
	{
		this.cefq(text);
	}

	protected override void ApplyWidth(SizeContext context)
	{
		float height = context.bkgd();
		if (height > 0f || context.bkgf() > 0f)
		{
			float offset = (context.bkga().Contains(ResourceStrings.wgn(37690287)) || context.bkga().Contains(ResourceStrings.wgn(37690214))) ? (height / 2f) : 0f;
			this.ceft().bfxa(context.bkgl() + offset, context.bkgn());
		}
	}
}
