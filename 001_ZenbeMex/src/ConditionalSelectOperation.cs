/// <summary>
/// Takes four operands from the target in the order left, right, whenTrue, whenFalse. It gives back
/// whenTrue when dstz on the two dazx() values is true, else whenFalse.
/// </summary>
internal sealed class ConditionalSelectOperation : ObjectHandlerFactory {
	public ConditionalSelectOperation()
	{
	}

	public static readonly ConditionalSelectOperation Instance = new ConditionalSelectOperation();

	public override void Execute(GraphicsTarget target)
	{
		Operand2 left = target.ajhp();
		Operand2 right = target.ajhp();
		Operand2 whenTrue = target.ajhp();
		Operand2 whenFalse = target.ajhp();
		target.ajhf(left.dazx().dstz(right.dazx()) ? whenTrue : whenFalse);
	}
}
