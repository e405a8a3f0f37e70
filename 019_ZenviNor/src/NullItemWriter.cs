/// <summary>
/// Accepts any element and does nothing in either the measuring or the drawing pass.
/// </summary>
internal sealed class NullItemWriter : ProcessorBase2
{
    public override void Process(Element5 element, bool measureOnly, IRenderState state)
    {
    }
}
