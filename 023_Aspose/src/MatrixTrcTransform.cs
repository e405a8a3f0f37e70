/// <summary>
/// Converts three color channels using a 3x3 matrix built from the red, green and blue colorant
/// tags, plus one curve per channel from the matching TRC tags. LoadTags fills both the matrix and
/// the curves and must run before Transform, because until then the curves are null. jqp() selects
/// the curve loaders and also the order of steps: curves then matrix, or matrix then curves.
/// </summary>
internal sealed class MatrixTrcTransform : PJ {
    private float[] matrix = new float[9];
    private readonly BisectionSolver[] curves = new BisectionSolver[3];
    public MatrixTrcTransform() {
    }
    public override void LoadTags() {
        // Any space other than PelviliaData throws R5 before base.LoadTags runs.
        if (jqo().muv().B != ColorSpace2.PelviliaData) {
            throw new R5();
        }
        base.LoadTags();
        // Each colorant fills one column: red goes to indices 0, 3 and 6. Row i of the row-major
        // matrix therefore holds the red, green and blue weights for output channel i.
        this.LoadColorant(QJ.RedColorantTag, 0, 3, 6);
        this.LoadColorant(QJ.GreenColorantTag, 1, 4, 7);
        this.LoadColorant(QJ.BlueColorantTag, 2, 5, 8);
        if (jqp()) {
            this.curves[0] = this.d(QJ.RedTrcTag);
            this.curves[1] = this.d(QJ.GreenTrcTag);
            this.curves[2] = this.d(QJ.BlueTrcTag);
        } else {
            this.curves[0] = this.v(QJ.RedTrcTag);
            this.curves[1] = this.v(QJ.GreenTrcTag);
            this.curves[2] = this.v(QJ.BlueTrcTag);
            // In this branch the filled matrix must also pass CurveMath.koj, otherwise loading
            // fails with ChunkFormatException2.
            if (!CurveMath.koj(matrix)) {
                throw new ChunkFormatException2();
            }
        }
        this.curves[0].Reset();
        this.curves[1].Reset();
        this.curves[2].Reset();
    }
    public override void Transform(float[] values) {
        this.B(values);
        if (jqp()) {
            float h = this.curves[0].EvaluateAt(values[0]);
            float br = this.curves[1].EvaluateAt(values[1]);
            float dr = this.curves[2].EvaluateAt(values[2]);
            // For example, with an identity matrix each output is simply its own curve value
            // passed through ColorSpace.d.
            values[0] = ColorSpace.d(matrix[0] * h + matrix[1] * br + matrix[2] * dr);
            values[1] = ColorSpace.d(matrix[3] * h + matrix[4] * br + matrix[5] * dr);
            values[2] = ColorSpace.d(matrix[6] * h + matrix[7] * br + matrix[8] * dr);
        } else {
            float er = ColorSpace.v(values[0]);
            float gr = ColorSpace.v(values[1]);
            float ir = ColorSpace.v(values[2]);
            values[0] = this.curves[0].EvaluateAt(CurveMath.v(matrix[0] * er + matrix[1] * gr + matrix[2] * ir));
            values[1] = this.curves[1].EvaluateAt(CurveMath.v(matrix[3] * er + matrix[4] * gr + matrix[5] * ir));
            values[2] = this.curves[2].EvaluateAt(CurveMath.v(matrix[6] * er + matrix[7] * gr + matrix[8] * ir));
        }
        this.b(values);
    }
    private void LoadColorant(QJ tag, byte first, byte second, byte third) {
        // The direct cast throws if the tag holds another type, and a null result throws G5.
        VersionedReader h = (VersionedReader) jqo().d(tag);
        if (h == null) {
            throw new G5();
        }
        matrix[first] = h.GetBounds().d;
        matrix[second] = h.GetBounds().v;
        matrix[third] = h.GetBounds().c;
    }
}
