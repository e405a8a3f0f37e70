/// <summary>
/// Provides a responsive viewport scale transformer.
/// </summary>
internal sealed class ScaleConverter : IPointHandler
{
    private readonly double viewportWidth;

    public ScaleConverter(double viewportWidth)
    {
        this.viewportWidth = viewportWidth;
    }

    public double GetOffset(IFeatureSource container)
    {
        // The container is ignored; every call returns the viewport width given to the
        // constructor.
        return viewportWidth;
    }

    public IRectangle2 Transform(IRectangle2 size)
    {
        Dimensions2 transformedSize = new Dimensions2();
        transformedSize.SetDepth(viewportWidth);
        double hwRatio = 0;
        // When FloatComparer.aswe(size.Y(), 0) returns true, the ratio stays 0 and the result gets
        // zero width and height instead of a division by zero.
        if (!FloatComparer.aswe(size.Y(), 0d))
        {
            hwRatio = transformedSize.Y() / size.Y();
        }

        transformedSize.SetWidth(size.X() * hwRatio);
        transformedSize.SetHeight(size.Width() * hwRatio);
        return transformedSize;
    }
}
