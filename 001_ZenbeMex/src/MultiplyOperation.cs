/// <summary>
/// Pops the right operand and then the left from the EvalStack, and pushes their product as a new
/// CoordinateValue.
/// </summary>
internal sealed class MultiplyOperation : NodeVisitorBase {
	public MultiplyOperation() {
	}

	public static readonly MultiplyOperation Instance = new MultiplyOperation();

	public override void ProcessNode(EvalStack stack) {
		CoordinateValue right = stack.Pop();
		CoordinateValue left = stack.Pop();
		stack.Push(new CoordinateValue(left.GetNumber().Multiply(right.GetNumber())));
	}
}
