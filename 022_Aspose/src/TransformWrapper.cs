/// <summary>
/// Holds the BrushBase passed at construction and returns that same reference from GetTransform.
/// </summary>
internal sealed class TransformWrapper : ParseException3
{
    private BrushBase transform;

    public TransformWrapper(BrushBase transform)
    {
        this.transform = transform;
    }

    public BrushBase GetTransform()
    {
        return transform;
    }
}
