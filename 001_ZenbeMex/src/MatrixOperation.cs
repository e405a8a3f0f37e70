/*
 * Applies operation code 13 by reading twelve operands as two groups of six and multiplying the
 * target path's matrix by each group in turn.
 */
using System.Collections.Generic;

internal sealed class MatrixOperation : OperationBase
{
    public MatrixOperation() { }

    public static readonly MatrixOperation Instance = new MatrixOperation();

    public override void ApplyMatrixOperands(GraphicsTarget path, IList<Operand2> f)
    {
        // Without a matrix the operands are ignored; otherwise at least twelve are required.
        if (path.GetMatrix() == null)
            return;

        int i = 0;

        for (int j = 0; j < 2; j++)
        {
            double adjust1X = f[i++].ToDouble();
            double adjust1Y = f[i++].ToDouble();
            double a2 = f[i++].ToDouble();
            double p3 = f[i++].ToDouble();
            double p4 = f[i++].ToDouble();
            double a0 = f[i++].ToDouble();
            path.GetMatrix().Multiply(adjust1X, adjust1Y, a2, p3, p4, a0);
        }
    }

    protected override int OpCode => 13;
}
