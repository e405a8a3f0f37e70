/// <summary>
/// Filter whose Accept returns true for every document, so nothing is ever excluded.
/// </summary>
internal sealed class AcceptAllFilter : FilterBase
{
    public override bool Accept(IDocumentStore document)
    {
        return true;
    }
}
