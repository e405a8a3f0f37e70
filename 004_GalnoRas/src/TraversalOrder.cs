/// <summary>
/// Byte-sized traversal order, depth-first or breadth-first, with depth-first as default.
/// </summary>
internal enum TraversalOrder : byte
{
    DepthFirst,
    BreadthFirst
}
