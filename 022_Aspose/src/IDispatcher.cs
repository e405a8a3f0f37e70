/// <summary>
/// Dispatch overloads for an arc segment, a line segment and a triangle shape, plus a parameterless
/// Dispatch.
/// </summary>
internal interface IDispatcher : fay {
    void Dispatch(ArcSegment segment);
    void Dispatch(LineSegment segment);
    void Dispatch(TriangleShape shape);
    void Dispatch();
}
