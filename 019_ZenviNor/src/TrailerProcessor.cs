/// <summary>
/// Handles a trailer element by flushing the current brush, ignoring the element and the bounds
/// flag.
/// </summary>
internal sealed class TrailerProcessor : ProcessorBase2
{
    public override void Process(Element5 element, bool collectBounds, IRenderState state)
    {
        var renderState = state;
        renderState.GetBrush().Flush();
    }
}
