/// <summary>
/// Builds a shape on a clone of the source path, taking the source's fill and stroke only when the
/// matching flag is set, and null otherwise.
/// </summary>
internal sealed class ObjectCopier
{
    public ObjectCopier()
    {
    }

    internal DrawingShape CopyWithOptions(DrawingShape source, bool copyFill, bool copyStroke)
    {
        DrawingShape copy = new DrawingShape(source.GetPath().Clone());
        copy.SetFill(copyFill ? source.GetFill() : null);
        copy.SetStroke(copyStroke ? source.GetStroke() : null);
        return copy;
    }
}
