/// <summary>
/// Casts each rendered header to ShapeRecord and passes it to the subclass's ProcessTyped; any
/// other header type makes the cast throw InvalidCastException.
/// </summary>
internal abstract class TypedProcessorBase : GdiRopPainter
{
    protected abstract void ProcessTyped(ShapeRecord record, DrawingState state);

    public override void Render(FileHeader3 header, DrawingState state)
    {
        ShapeRecord record = (ShapeRecord)header;
        ProcessTyped(record, state);
    }
}
