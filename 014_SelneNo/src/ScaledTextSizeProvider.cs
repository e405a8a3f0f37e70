/// <summary>
/// Measures an item by reading a width-and-height pair of floats from the target renderer at twice
/// GetCurrentIndex(). Each value is divided by the matrix's X or Y scale, so a stored 10 with scale
/// 2 gives 5.
/// </summary>
internal sealed class ScaledTextSizeProvider : CanvasResizer
{
    public ScaledTextSizeProvider(LoadContext2 raster) : base(raster)
    {
    }

    protected override SelneNo.SizeF MeasureShape(int index, GlyphRunBounds bounds)
    {
        SelneNo.SizeF returnSize;

        returnSize = default(SelneNo.SizeF);

        Transform2D transform = this.matrix;
        var inverseScaleX = 1f / AffineMatrixUtils.GetScaleX(transform);
        var inverseScaleY = 1f / AffineMatrixUtils.GetScaleY(transform);

        var factors = this.GetTargetRenderer();
        var newPointIndex = this.GetCurrentIndex() * 2;

        returnSize.Width = factors.GetFloat(newPointIndex) * inverseScaleX;
        returnSize.Height = factors.GetFloat(newPointIndex + 1) * inverseScaleY;

        return returnSize;
    }
}
