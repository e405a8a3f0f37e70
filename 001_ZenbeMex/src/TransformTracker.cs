/// <summary>
/// Keeps three matrices (scale, base and local) and combines them into one matrix on demand. Every
/// setter calls Invalidate, which clears the cached product and calls dvrg, so ComputeMatrix
/// rebuilds it on the next call. AppendTransform folds the local matrix into the base and returns
/// the previous pair, which SetTransform can put back.
/// </summary>
internal sealed class TransformTracker : TransformBase
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly FieldStateReader reader;
    private TransformMatrix cachedMatrix;

    private TransformMatrix scaleMatrix = new TransformMatrix();
    private TransformMatrix baseMatrix = new TransformMatrix();
    private TransformMatrix localMatrix = new TransformMatrix();
    private float scale = 1f;

    public TransformTracker(FieldStateReader stateReader)
    {
        reader = stateReader;
    }

    public TransformPair GetTransform()
    {
        return new TransformPair(scaleMatrix, localMatrix);
    }

    public void SetTransform(TransformPair pair, TransformMatrix matrix)
    {
        scaleMatrix = pair.FirstMatrix();
        localMatrix = pair.SecondMatrix();

        baseMatrix = matrix;
        Invalidate();
    }

    public TransformPair AppendTransform(TransformMatrix matrix)
    {
        TransformPair previous;

        // The pair is captured before localMatrix is replaced, so it still holds the local matrix
        // that was in effect before the append.
        previous = GetTransform();
        baseMatrix = baseMatrix.elfw();
        baseMatrix.elfp(localMatrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        baseMatrix.elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        localMatrix = new TransformMatrix();
        // The cache is cleared only when elga() is false for the appended matrix.
        if (!matrix.elga())
        {
            Invalidate();
        }

        return previous;
    }

    public void ApplyTransform(TransformMatrix matrix, MatrixOrderMode mode)
    {
        switch (mode)
        {
            case MatrixOrderMode.bntl:
                localMatrix = new TransformMatrix();
                break;
            case MatrixOrderMode.bntm:
                localMatrix = localMatrix.elfw();
                localMatrix.elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                break;
            case MatrixOrderMode.bnsb:
                localMatrix = localMatrix.elfw();
                localMatrix.elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
                break;
            case MatrixOrderMode.bntn:
                localMatrix = matrix;
                break;
            // Any mode other than the four handled above throws.
            default:
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076961776));
        }

        Invalidate();
    }

    public void SetScale(NodeKindCode kind, double value)
    {
        scaleMatrix = new TransformMatrix();
        float factor = (float)reader.essh().bdgs(value, kind);
        scaleMatrix.elfq(factor, factor, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        // scale keeps the converted factor. SetTransform replaces scaleMatrix without updating it,
        // so GetScale reflects the last SetScale call.
        scale = factor;
        Invalidate();
    }

    private void Invalidate()
    {
        cachedMatrix = null;
        dvrg();
    }

    public override TransformMatrix ComputeMatrix()
    {
        if (cachedMatrix == null)
        {
            cachedMatrix = scaleMatrix.elfw();
            // Local is prepended last, so with Prepend order it applies first, then base, then
            // scale.
            cachedMatrix.elfp(baseMatrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            cachedMatrix.elfp(localMatrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }

        return cachedMatrix;
    }

    public float GetScale()
    {
        return scale;
    }
}
