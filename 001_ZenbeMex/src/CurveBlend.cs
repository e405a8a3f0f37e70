/*
 * Combines two float matrices. MatrixOps.cmwh pairs each matrix with its own scale matrix,
 * MatrixOps.cmwd joins both results with a fixed offset, and an optional transformer
 * post-processes the outcome.
 */
using System;

internal sealed class CurveBlend : TransformBase3<float>, IOperation<float>, IFilter2<float> {
    private readonly Matrix2<float> firstScale;
    private readonly Matrix2<float> offset;
    private readonly Matrix2<float> secondScale;
    private readonly ITransformer transformer;
    private readonly bool firstFlag;
    private readonly bool secondFlag;

    internal CurveBlend(
      Matrix2<float> firstScale,
      Matrix2<float> offset,
      Matrix2<float> secondScale,
      ITransformer transformer,
      bool firstFlag,
      bool secondFlag)
    {
        // The three matrices are required and throw on null; only the transformer may be null.
        this.firstScale = firstScale ?? throw new ArgumentNullException(StringTable.cgza(1247124226));
        this.offset = offset ?? throw new ArgumentNullException(StringTable.cgza(1247124223));
        this.secondScale = secondScale ?? throw new ArgumentNullException(StringTable.cgza(1247124212));
        this.transformer = transformer;
        this.firstFlag = firstFlag;
        this.secondFlag = secondFlag;
    }

    internal Matrix2<float> Combine(Matrix2<float> first, Matrix2<float> second) {
        // Evaluation order: cmwh(firstScale, first) is joined with offset first, and that result
        // is then joined with cmwh(secondScale, second).
        Matrix2<float> result = MatrixOps.cmwd(MatrixOps.cmwd(MatrixOps.cmwh(this.firstScale, first), this.offset), MatrixOps.cmwh(this.secondScale, second));
        // Without a transformer, the combined matrix is returned unchanged.
        if (this.transformer != null)
            result = this.transformer.zmr(result, ioy.cbox);
        return result;
    }
}
