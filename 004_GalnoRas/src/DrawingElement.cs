/// <summary>
/// Abstract drawable element whose subclasses draw into an IAnnotationSink or through a
/// TransformMatrix, report start and end points, reset, and clone themselves.
/// </summary>
internal abstract class DrawingElement
{
    [MarkerAttribute2(true)]
    public abstract void Draw(IAnnotationSink p0);

    public abstract void DrawTo(TransformMatrix p0);

    public abstract System.Drawing.PointF StartPoint();

    public abstract System.Drawing.PointF EndPoint();

    public abstract void Reset();

    public abstract DrawingElement Clone();
}
