/// <summary>
/// Turns seven operands into two cubic curves on the stack's path builder, and does nothing when
/// there is no path builder. Every y argument is 0 except the middle control point, which is dy2 on
/// the first curve and −dy2 on the second. GetMinimumCount requires at least seven operands, and
/// the shared Instance is used since the class holds no state.
/// </summary>
internal sealed class MatrixTransformOperation : ListVisitorBase {
    public MatrixTransformOperation() {
    }
    public static readonly MatrixTransformOperation Instance = new MatrixTransformOperation();
    public override void ProcessList(EvalStack stack, System.Collections.Generic.IList<CoordinateValue> operands) {
        if (stack.GetPathBuilder() == null) {
            return;
        }
        int index = 0;
        // Operands are read strictly in order, and anything past the seventh is ignored.
        double dx1 = operands[index++].ToDouble();
        double dx2 = operands[index++].ToDouble();
        double dy2 = operands[index++].ToDouble();
        double dx3 = operands[index++].ToDouble();
        double dx4 = operands[index++].ToDouble();
        double dx5 = operands[index++].ToDouble();
        double dx6 = operands[index].ToDouble();
        stack.GetPathBuilder().CurveTo(dx1, 0d, dx2, dy2, dx3, 0d);
        stack.GetPathBuilder().CurveTo(dx4, 0d, dx5, -dy2, dx6, 0d);
    }
    protected override int GetMinimumCount() {
        return 7;
    }
}
