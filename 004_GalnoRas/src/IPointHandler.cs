/// <summary>
/// Gets a double offset for a feature and transforms a rectangle.
/// </summary>
internal interface IPointHandler
{
    [MarkerAttribute2(true)]
    double GetOffset(IFeatureSource feature);

    IRectangle2 Transform(IRectangle2 rectangle);
}
