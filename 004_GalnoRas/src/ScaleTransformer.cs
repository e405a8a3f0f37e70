/// <summary>
/// Scales geometry by a fixed factor. GetOffset multiplies the longest element extent by the factor
/// and starts from 0, so a source with no items gives 0; a longest extent of 10 with scale 2 gives
/// 20. Transform puts the scaled X, Width and Y into width, height and depth.
/// </summary>
internal sealed class ScaleTransformer : IPointHandler
{
    private readonly double scale;

    public ScaleTransformer(double scale)
    {
        this.scale = scale;
    }

    public double GetOffset(IFeatureSource source)
    {
        double max = 0d;
        foreach (IElementSource element in source.GetItems())
        {
            if (!(max < element.GetElements().Extent.GetLength()))
            {
                continue;
            }

            max = element.GetElements().Extent.GetLength();
        }

        return max * this.scale;
    }

    public IRectangle2 Transform(IRectangle2 rectangle)
    {
        Dimensions2 result = new Dimensions2();
        result.SetWidth(rectangle.X() * this.scale);
        result.SetHeight(rectangle.Width() * this.scale);
        result.SetDepth(rectangle.Y() * this.scale);
        return result;
    }
}
