/// <summary>
/// Decides whether a NodeRange with a BoxInfo is accepted.
/// </summary>
internal interface IRangeFilter
{
    bool Accept(NodeRange range, BoxInfo box);
}
