/// <summary>
/// Settable scale and transform, a readable transform, and an IFeatureSource for bounds.
/// </summary>
internal interface ITransformable
{
    [MarkerAttribute2(true)] void SetScale(double p0);

    [MarkerAttribute2(true)] void SetTransform(IPositionable2 p0);

    [MarkerAttribute2(true)] DrawingElement2 GetTransform();

    IFeatureSource Bounds();
}
