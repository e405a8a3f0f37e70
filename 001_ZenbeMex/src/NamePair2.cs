/// <summary>
/// Immutable pair of strings. Copy makes a shallow member-wise clone, so the two copies share the
/// same string references.
/// </summary>
internal sealed class NamePair2
{
    private readonly string first;
    private readonly string second;

    internal NamePair2(string first, string second)
    {
        this.first = first;
        this.second = second;
    }

    internal string First()
    {
        return first;
    }

    internal string Second()
    {
        return second;
    }

    internal NamePair2 Copy()
    {
        return (NamePair2)MemberwiseClone();
    }
}
