/// <summary>
/// Holds two flags, defaulting to true and false, compares them as a pair, and writes them to or
/// reads them from a CellFormat7. ReadFromHot yields null unless bmkl holds on the format or on its
/// bmke parent, yet it reads the values from the format itself.
/// </summary>
internal sealed class FlagPair3
{
    internal bool isPositive;

    internal bool isMirrored;

    internal FlagPair3()
    {
        isPositive = true;
        isMirrored = false;
    }

    internal bool MatchesFlags(FlagPair3 a)
    {
        if (isPositive == a.isPositive)
        {
            return isMirrored == a.isMirrored;
        }
        return false;
    }

    internal void CopyFlagsTo(CellFormat7 a)
    {
        a.bmkq(isPositive);
        a.bmkv(isMirrored);
    }

    internal static FlagPair3 ReadFromHot(CellFormat7 a)
    {
        if (!a.bmkl())
        {
            CellFormat7 parent = a.bmke();
            if (parent == null || !parent.bmkl())
            {
                return null;
            }
        }
        return new FlagPair3
        {
            isPositive = a.bmkx(),
            isMirrored = a.bmld()
        };
    }
}
