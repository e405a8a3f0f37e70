/// <summary>
/// List operations covering adds, clears and removals, singly, by range or across all.
/// </summary>
internal enum ListOperation
{
    Add,
    AddRange,
    AddToAll,
    Clear,
    Remove,
    RemoveAll,
    RemoveFromAll,
    RemoveRange,
    RemoveRangeAll
}
