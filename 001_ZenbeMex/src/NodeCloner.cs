/// <summary>
/// Builds a new Shape2 from a clone of the source's properties; fill and stroke carry over only
/// when their flags are set, otherwise null.
/// </summary>
internal sealed class NodeCloner
{
    public NodeCloner()
    {
    }

    internal Shape2 CloneWithOptions(Shape2 source, bool copyFill, bool copyStroke)
    {
        Shape2 result = new Shape2(source.GetProperties().Clone());
        result.SetFill(copyFill ? source.GetFill() : null);
        result.SetStroke(copyStroke ? source.GetStroke() : null);
        return result;
    }
}
