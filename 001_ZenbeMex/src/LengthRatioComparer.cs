/*
 * Rates two strings by length alone, as the shorter length divided by the longer, so the
 * characters themselves are never compared; Score returns this same value.
 */
using System;

internal sealed class LengthRatioComparer : ComparerBase
{
    public LengthRatioComparer()
    {
    }
    public override double ComputeSimilarity(string first, string second)
    {
        // A null on either side gives 0; the | operator evaluates both checks.
        if (first == null | second == null)
        {
            return 0d;
        }
        double firstLength = first.Length;
        double secondLength = second.Length;
        // The shorter length is always divided by the longer, e.g. lengths 6 and 3 give 0.5 in
        // either argument order.
        if (firstLength >= secondLength)
        {
            return secondLength / firstLength;
        }
        return firstLength / secondLength;
    }
    public override string Diff(string first, string second)
    {
        throw new NotImplementedException();
    }
    public override double Distance(string first, string second)
    {
        return 0d;
    }
    public override double Score(string first, string second)
    {
        return ComputeSimilarity(first, second);
    }
    public override string Name
    {
        get
        {
            return StringTable.Get(1246203422);
        }
    }
    public override string Description
    {
        get
        {
            return StringTable.Get(1246203164);
        }
    }
}
