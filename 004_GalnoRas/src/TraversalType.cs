/// <summary>
/// Int-backed depth-first or breadth-first choice, with depth-first as the default.
/// </summary>
internal enum TraversalType
{
    DepthFirst,
    BreadthFirst
}
