/// <summary>
/// Pops two operands, the first pop being the right one, combines left with right through dstv, and
/// pushes the single result.
/// </summary>
internal sealed class NumericAddHandler : ObjectHandlerFactory
{
	public NumericAddHandler()
	{
	}

	public static readonly NumericAddHandler Instance = new NumericAddHandler();

	public override void Execute(GraphicsTarget d)
	{
		Operand2 right = d.ajhp();
		Operand2 left = d.ajhp();
		d.ajhf(new Operand2(left.dazx().dstv(right.dazx())));
	}
}
