/// <summary>
/// A builder framed by Begin and End that collects segments, shapes and paths.
/// </summary>
internal interface IGeometryBuilder {
    void Begin();
    void End();
    void AddSegment(RectGeometry segment);
    void AddShape(StateWrapper shape);
    void AddPath(PathOutline path);
}
