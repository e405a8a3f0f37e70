/// <summary>
/// Cursor contract that reports a ShapeKind, clones itself, applies an anchor and path figure, and
/// writes debug output.
/// </summary>
internal interface IDocumentCursor
{
    ShapeKind Kind();

    IDocumentCursor Clone();

    void ApplyTransform(IAnchorPoint anchor, PathFigure figure);

    void WriteDebugInfo(ElementWriter4 writer);
}
