/// <summary>
/// Entity filter whose Accepts returns true for every drawing document.
/// </summary>
internal sealed class AlwaysAcceptFilter : EntityFilterBase
{
    public override bool Accepts(IDrawingDocument document)
    {
        return true;
    }
}
