/// <summary>
/// Abstract predicate deciding whether an entry, given a string and an ObjectStack, matches.
/// </summary>
internal abstract class EntryFilter2
{
    public abstract bool MatchesEntry(string p0,ObjectStack p1);
}
