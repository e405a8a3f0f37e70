/// <summary>
/// Pops two coordinate values from the stack, right first and then left. It pushes a new value
/// built from left.edra().bmjt(right.edra()).
/// </summary>
internal sealed class OperationHandler : NodeVisitorBase {
    public static readonly OperationHandler Instance = new OperationHandler();

    public OperationHandler() {
    }

    public override void ApplyOperation(EvalStack stack) {
        CoordinateValue right = stack.bacu();
        CoordinateValue left = stack.bacu();
        stack.back(new CoordinateValue(left.edra().bmjt(right.edra())));
    }
}
