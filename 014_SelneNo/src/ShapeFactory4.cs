/// <summary>
/// Two factory helpers: a PaperSettings from an x,y float pair, and a fixed six-value
/// TransformMatrix.
/// </summary>
[Tag]
internal sealed class ShapeFactory4 : FactoryBase
{
    public PaperSettings CreatePoint(float x, float y)
    {
        return new PaperSettings(x, y);
    }

    public TransformMatrix CreateMirrorTransform()
    {
        return new TransformMatrix(-1, 0, 0, 1, 0, 0);
    }
}
