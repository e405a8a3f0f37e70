/// <summary>
/// Matches a given name against two stored names and reports gfz.SetTheme if either one matches.
/// </summary>
internal sealed class DualNameMatcher : ucr
{
    private string primaryName;

    private string secondaryName;

    /// <summary>
    /// MemberwiseClone makes a shallow copy. The copy shares the two name strings, and since
    /// strings are immutable, setting a name on one copy does not affect the other.
    /// </summary>
    internal override ucr CreateCopy()
    {
        return (ucr)MemberwiseClone();
    }

    public string GetPrimaryName()
    {
        return primaryName;
    }

    public void SetPrimaryName(string d)
    {
        primaryName = d;
    }

    public string GetSecondaryName()
    {
        return secondaryName;
    }

    public void SetSecondaryName(string d)
    {
        secondaryName = d;
    }

    public DualNameMatcher()
    {
    }

    /// <summary>
    /// The primary name is tested first, but both checks give the same result, so the order only
    /// decides which comparison runs. If neither matches, the result is gfz.None.
    /// </summary>
    public override gfz MatchesAnyName(string d)
    {
        if (ucr.ejqu(d, GetPrimaryName()))
        {
            return gfz.SetTheme;
        }
        if (ucr.ejqu(d, GetSecondaryName()))
        {
            return gfz.SetTheme;
        }
        return gfz.None;
    }
}
