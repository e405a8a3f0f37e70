/// <summary>
/// Holds one CellRange6 and a Next link to another MergeArea; MatchesDescriptor requires bhlw ==
/// first and bhly == second.
/// </summary>
internal sealed class MergeArea
{
    internal CellRange6 Descriptor;
    internal MergeArea Next;

    internal MergeArea(CellRange6 descriptor)
    {
        Descriptor = descriptor;
    }

    internal bool MatchesDescriptor(int first, int second)
    {
        if (Descriptor.bhlw != first)
        {
            return false;
        }
        return Descriptor.bhly == second;
    }
}
