/// <summary>
/// Computes a size from context values plus offsets read in the constructor, adds a further offset
/// when the indexed cefp entry equals baxw, and passes the result to ceft().bfxa.
/// </summary>
internal sealed class OffsetSizeCalculator : OffsetSizeCalculatorBase
{
	public OffsetSizeCalculator(OperandReader2 reader)
		: base(reader)
	{
		OperandReader operands = reader.Operands;
		this.xjf = operands.bacq();
		this.xje = operands.bacq();
		this.baxw = operands.bacn();
		this.baxy = operands.bacq();
		this.baxx = operands.bacq();
	}

	protected override SelneNo.SizeF __nf535c7f1dac1ebec6a76171e(int index, SizeContext context)
	{
		// Example: bkgl 10, xje 2, bkgn 5, xjf 1, and a match with baxx 3 and baxy 4, give a size
		// of 15 by 10.
		SelneNo.SizeF sizeF = new SelneNo.SizeF(context.bkgl() + this.xje, context.bkgn() + this.xjf);
		if (this.cefp()[index] == this.baxw)
		{
			sizeF.Width += this.baxx;
			sizeF.Height += this.baxy;
		}
		return sizeF;
	}

	protected override void ApplyOffset(SizeContext context)
	{
		SelneNo.SizeF size = this.__nf535c7f1dac1ebec6a76171e(this.cefu(), context);
		float width = size.Width;
		float height = size.Height;
		this.ceft().bfxa(width, height);
	}
}
