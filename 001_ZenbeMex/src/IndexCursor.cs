/// <summary>
/// Holds a fixed Limit and a Position that callers advance; HasMore checks Position &lt; Limit.
/// </summary>
internal class IndexCursor
{
    internal readonly int Limit;
    internal int Position;

    internal IndexCursor(int limit) { Limit = limit; }
    internal bool HasMore() { return Position < Limit; }
}
