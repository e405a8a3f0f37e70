/// <summary>
/// Receives drawing primitives while a drawing is rendered.
/// </summary>
internal abstract class RenderingVisitor
{
    /// <summary>
    /// Each primitive kind has its own abstract callback, so every subclass must implement all of
    /// them, even if only as a no-op.
    /// </summary>
    internal abstract void VisitLineSegment(FloatRect bounds, Offset2D start, Offset2D end);
    internal abstract void VisitCurve(FloatRect bounds, Offset2D start, Offset2D end);
    internal abstract void VisitElement(FloatRect bounds);
    [Portable(true)]
    internal abstract void VisitLabel(Offset2D position, string text);
    internal abstract void VisitBody(FloatRect bounds);
    internal abstract void VisitFaceSet(ReaderState2 state, PenSettings pen, Brush3 brush);
    internal abstract void VisitPoint(Offset2D point);
    internal abstract void VisitDimension(FloatRect bounds, Offset2D start, Offset2D end);
    /// <summary>
    /// The point list, polyline and polygon callbacks take one array; the set variants take one
    /// inner array per part, so a set of three rings arrives as three inner arrays.
    /// </summary>
    internal abstract void VisitPointList(Offset2D[] points);
    internal abstract void VisitPolyline(Offset2D[] points);
    internal abstract void VisitPolygon(Offset2D[] points);
    internal abstract void VisitPolygonSet(Offset2D[][] polygons);
    internal abstract void VisitPolylineSet(Offset2D[][] polylines);
    internal abstract void VisitSolid(FloatRect bounds);
    internal abstract void VisitStyledElement(FloatRect bounds, FloatPoint point);
    internal abstract void VisitPointAnnotation(Offset2D point, ArgbColor3 color);
    [Portable(true)]
    internal abstract void VisitBinaryLink(FloatRect bounds, FloatRect target, byte[] data);
    [Portable(true)]
    internal abstract void VisitNote(Offset2D position, string text);
    internal abstract void VisitGroup(FloatRect bounds);
    /// <summary>
    /// Image content arrives as raw bytes with an ImageFormat2 tag, and the implementation decides
    /// how to decode or pass it on.
    /// </summary>
    [Portable(true)]
    internal abstract void VisitEmbeddedImage(FloatRect bounds, FloatRect clip, Transform2 transform, ArgbColor3 color, ImageFormat2 format, byte[] data);
    /// <summary>
    /// Batch, layer and group markers are separate abstract pairs, so each subclass chooses what
    /// each level means to it.
    /// </summary>
    internal abstract void BeginBatch();
    internal abstract void EndBatch();
    internal abstract void BeginLayer();
    internal abstract void EndLayer();
    internal abstract void BeginGroup();
    internal abstract void EndGroup();
    internal abstract void Flush();
    internal abstract void SetState(adkg state);
    internal abstract void ApplyOptions(kaz options);
    /// <summary>
    /// SetVisible is the only public member; every other member is internal.
    /// </summary>
    public abstract void SetVisible(bool visible);
    /// <summary>
    /// The document, element and scope hooks are virtual with empty bodies, so subclasses override
    /// only the ones they need.
    /// </summary>
    [Portable(true)]
    internal virtual void OnBeginDocument()
    {
    }
    internal virtual void OnEndDocument()
    {
    }
    internal virtual void OnBeginElement(FloatRect bounds)
    {
    }
    internal virtual void OnEndElement(FloatRect bounds)
    {
    }
    internal virtual void OnBeginScope()
    {
    }
    internal virtual void OnEndScope()
    {
    }
}
